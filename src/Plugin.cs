/*
 * Translates ZetAspects' English item text into Chinese whenever the game language is zh-CN. At
 * Awake it reads a fragment dictionary from translations.json next to the plugin and turns each
 * fragment into a regex rule with number placeholders. It then pretranslates ZetAspects' default
 * token table and hooks Language.GetLocalizedStringByToken. The hook returns a pretranslated
 * string when one exists and otherwise runs the rules over the game's own result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using BepInEx;
using HarmonyLib;
using Newtonsoft.Json;
using R2API.Utils;
using RoR2;
using UnityEngine;

namespace ZetAspectsZh
{
 [NetworkCompatibility(CompatibilityLevel.NoNeedForSync, VersionStrictness.DifferentModVersionsAreOk)]
 [BepInDependency("com.bepis.r2api",BepInDependency.DependencyFlags.HardDependency)]
 [BepInDependency("com.TPDespair.ZetAspects",BepInDependency.DependencyFlags.HardDependency)]
 [BepInPlugin(Guid,"ZetAspects_zh","1.0.0")]
 public sealed class Plugin:BaseUnityPlugin
 {
  public const string Guid="local.zetaspects.zh";
  /// <summary>
  /// Han matches CJK characters and decides whether a translation gained Chinese text; Parameter
  /// finds {n} placeholders in both keys and templates.
  /// </summary>
  static Plugin instance;static readonly Regex Han=new Regex("[\u3400-\u9fff]");static readonly Regex Parameter=new Regex(@"\{(\d+)\}");
  readonly Dictionary<string,string>tokenTranslations=new Dictionary<string,string>(StringComparer.Ordinal);
  readonly List<Rule>rules=new List<Rule>();
  Harmony harmony;Dictionary<string,string>translations;bool hooked;
  /// <summary>
  /// If reading the file, parsing it or finding ZetAspects' Language type throws before the hook is
  /// attached, the error is logged and text stays untranslated.
  /// </summary>
  void Awake(){instance=this;try{var path=Path.Combine(Path.GetDirectoryName(Info.Location),"translations.json");translations=JsonConvert.DeserializeObject<Dictionary<string,string>>(File.ReadAllText(path,Encoding.UTF8));BuildRules();BuildTokenTranslations();harmony=new Harmony(Guid);On.RoR2.Language.GetLocalizedStringByToken+=Lookup;hooked=true;RoR2Application.onLoad+=AfterGameLoad;Logger.LogInfo("ZetAspects_zh ready: "+translations.Count+" fragment translations, "+tokenTranslations.Count+" registered tokens.");}catch(Exception exception){Logger.LogError("ZetAspects_zh disabled: "+exception);}}
  void BuildRules(){
   // Longest keys go first, so a long phrase is replaced before a shorter fragment inside it can
   // split it.
   foreach(var pair in translations.OrderByDescending(p=>p.Key.Length)){
    if(string.IsNullOrEmpty(pair.Key)||pair.Key.Contains("<style=cStack>(???)</style>"))continue;
    // The letter lookarounds stop a key from matching inside a longer word. For example, "{0}
    // damage" captures p0 = "12%" from "12% damage".
    var builder=new StringBuilder(@"(?<![A-Za-z])");int cursor=0;
    foreach(Match match in Parameter.Matches(pair.Key)){builder.Append(Regex.Escape(pair.Key.Substring(cursor,match.Index-cursor)));builder.Append(@"(?<p"+match.Groups[1].Value+@">[-+]?\d[\d.,]*%?(?:\s*\w+)?)");cursor=match.Index+match.Length;}
    builder.Append(Regex.Escape(pair.Key.Substring(cursor))).Append(@"(?![A-Za-z])");
    // Each match may run at most 35 ms, and keys that fail to compile are skipped.
    try{rules.Add(new Rule{Pattern=new Regex(builder.ToString(),RegexOptions.CultureInvariant,TimeSpan.FromMilliseconds(35)),Template=pair.Value});}catch{}
   }
  }
  void BuildTokenTranslations(){
   var languageType=AccessTools.TypeByName("TPDespair.ZetAspects.Language")??throw new InvalidOperationException("ZetAspects.Language not found");
   // The static tokens table is read by reflection; if it is missing, nothing is pretranslated,
   // but the rules still apply at lookup.
   var tokensField=AccessTools.Field(languageType,"tokens");var tokens=tokensField==null?null:tokensField.GetValue(null)as IDictionary;if(tokens==null)return;
   var englishTokens=tokens["default"]as IDictionary;if(englishTokens==null)return;
   foreach(DictionaryEntry entry in englishTokens){
    var token=entry.Key as string;var english=entry.Value as string;if(string.IsNullOrEmpty(token)||string.IsNullOrEmpty(english))continue;
    // A result is kept only if it changed and contains Han characters; otherwise the token is
    // translated again at lookup time.
    var translated=Translate(english);if(translated!=english&&Han.IsMatch(translated))tokenTranslations[token]=translated;
   }
  }
  static string Lookup(On.RoR2.Language.orig_GetLocalizedStringByToken orig,Language self,string token){var value=orig(self,token);if(!Chinese||self==null||self.name!="zh-CN"||instance==null)return value;string translated;if(instance.tokenTranslations.TryGetValue(token,out translated))return translated;return instance.Translate(value);}
  /// <summary>
  /// Rules run in order on the growing result, and each {n} in a template takes the text captured
  /// by group pn.
  /// </summary>
  string Translate(string value){if(string.IsNullOrEmpty(value))return value;var result=value;foreach(var rule in rules)result=rule.Pattern.Replace(result,match=>Parameter.Replace(rule.Template,p=>match.Groups["p"+p.Groups[1].Value].Value));return result;}
  static bool Chinese=>instance!=null&&Language.currentLanguage!=null&&Language.currentLanguage.name=="zh-CN";
  /// <summary>
  /// Removing the handler and adding it again leaves Lookup subscribed exactly once.
  /// </summary>
  void AfterGameLoad(){if(!hooked)return;On.RoR2.Language.GetLocalizedStringByToken-=Lookup;On.RoR2.Language.GetLocalizedStringByToken+=Lookup;Logger.LogInfo("ZetAspects_zh language chain attached after game language load.");}
  void OnDestroy(){if(hooked)On.RoR2.Language.GetLocalizedStringByToken-=Lookup;RoR2Application.onLoad-=AfterGameLoad;if(harmony!=null)harmony.UnpatchSelf();if(instance==this)instance=null;}
  sealed class Rule{public Regex Pattern;public string Template;}
 }
}
