// Plays the game's and the mod loader's part: lines "TOKEN=English text" from standard input are the
// other mod's tokens, other lines are text the game looks up; prints each lookup in zh-CN.
using System.Reflection;using RoR2;
var game=new Language("zh-CN");var english=new Dictionary<string,string>();var keys=new List<string>();
foreach(var line in Console.In.ReadToEnd().Split(new[]{'\r','\n'},StringSplitOptions.RemoveEmptyEntries)){var split=line.IndexOf('=');var key=split>0?line[..split]:line;if(split>0)english[key]=game.strings[key]=line[(split+1)..];keys.Add(key);}
TPDespair.ZetAspects.Language.tokens["default"]=english;
var plugin=new ZetAspectsZh.Plugin();void Call(string name)=>typeof(ZetAspectsZh.Plugin).GetMethod(name,BindingFlags.NonPublic|BindingFlags.Instance).Invoke(plugin,null);
Call("Awake");RoR2Application.onLoad?.Invoke();Language.currentLanguage=game;
foreach(var key in keys)Console.WriteLine(key+" => "+game.GetLocalizedStringByToken(key));
Call("OnDestroy");
