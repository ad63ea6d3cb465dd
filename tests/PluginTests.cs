using System.Reflection;using RoR2;using Xunit;using ZetAspectsZh;
// The plug-in's state is static: the tests stay in one class and unload each plug-in they load.
public class PluginTests{
 static readonly Language Chinese=new Language("zh-CN");
 static void Call(Plugin plugin,string name)=>typeof(Plugin).GetMethod(name,BindingFlags.NonPublic|BindingFlags.Instance).Invoke(plugin,null);
 // Loads a plug-in as the loader does, from the translations.json beside its DLL, or from a new folder holding json ("" holds none).
 static Plugin Load(string json=null){var plugin=new Plugin();if(json!=null){var folder=Directory.CreateTempSubdirectory().FullName;plugin.Info.Location=Path.Combine(folder,"ZetAspectsZh.dll");if(json!="")File.WriteAllText(Path.Combine(folder,"translations.json"),json);}Call(plugin,"Awake");return plugin;}
 static string Look(string token){Language.currentLanguage=Chinese;return Chinese.GetLocalizedStringByToken(token);}
 [Fact]public void LoadTranslatesOnlyInChinese(){
  TPDespair.ZetAspects.Language.tokens["default"]=new Dictionary<string,string>{["ITEM_ICE_DESC"]="Attacks chill on hit"};
  var plugin=Load();
  try{
   Assert.Equal("攻击命中时使敌人冰冷",Look("ITEM_ICE_DESC"));
   Assert.Equal("获得+25%护甲",Look("Gain +25% armor"));
   var english=new Language("en");Language.currentLanguage=english;Assert.Equal("Gain 20 armor",english.GetLocalizedStringByToken("Gain 20 armor"));
  }finally{Call(plugin,"OnDestroy");}
 }
 [Fact]public void LoadWithoutTranslationsLeavesTextAlone(){var plugin=Load("");Assert.Equal("Gain 20 armor",Look("Gain 20 armor"));Call(plugin,"OnDestroy");}
 [Fact]public void GameLoadKeepsOneHookAndUnloadDetachesIt(){
  // A rule whose output it matches again shows how many copies of the hook ran.
  var plugin=Load("{\"armor\":\"armor armor\"}");RoR2Application.onLoad();
  Assert.Equal("armor armor",Look("armor"));
  Call(plugin,"OnDestroy");
  Assert.Equal("armor",Look("armor"));Assert.Null(RoR2Application.onLoad);
 }
 [Fact]public void RulesPreferLongerKeysWholeWordsAndSkipUnknownStacks(){
  var plugin=Load("{\"chill on hit\":\"L\",\"chill\":\"S\",\"stack <style=cStack>(???)</style>\":\"X\"}");
  try{
   Assert.Equal("L, S",Look("chill on hit, chill"));
   Assert.Equal("unchill chilling",Look("unchill chilling"));
   Assert.Equal("stack <style=cStack>(???)</style>",Look("stack <style=cStack>(???)</style>"));
  }finally{Call(plugin,"OnDestroy");}
 }
}
