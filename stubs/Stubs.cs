// Stand-ins for the game (RoR2, Unity), its mod loader (BepInEx, R2API, the On hooks) and the other
// mod (ZetAspects), which these machines lack: only the members that the plug-in, the example and
// the tests call. The HarmonyLib extension adapts the served Lib.Harmony to the loader's Harmony.
using System;using System.Collections.Generic;
namespace UnityEngine{public class MonoBehaviour{}}
namespace BepInEx{
 public class PluginInfo{public string Location;}
 public class ManualLogSource{public void LogInfo(object message)=>Console.WriteLine("[Info] "+message);public void LogError(object message)=>Console.WriteLine("[Error] "+message);}
 public abstract class BaseUnityPlugin:UnityEngine.MonoBehaviour{public PluginInfo Info;protected ManualLogSource Logger=new ManualLogSource();protected BaseUnityPlugin(){Info=new PluginInfo{Location=GetType().Assembly.Location};}}
 public sealed class BepInPlugin:Attribute{public BepInPlugin(string guid,string name,string version){}}
 [AttributeUsage(AttributeTargets.Class,AllowMultiple=true)]public sealed class BepInDependency:Attribute{public enum DependencyFlags{HardDependency=1}public BepInDependency(string guid,DependencyFlags flags){}}
}
namespace R2API.Utils{
 public enum CompatibilityLevel{NoNeedForSync}
 public enum VersionStrictness{DifferentModVersionsAreOk}
 public sealed class NetworkCompatibility:Attribute{public NetworkCompatibility(CompatibilityLevel level,VersionStrictness strictness){}}
}
namespace RoR2{
 public class Language{
  public static Language currentLanguage;public string name;public Dictionary<string,string> strings=new Dictionary<string,string>();
  public Language(string name){this.name=name;}
  public string GetLocalizedStringByToken(string token)=>global::On.RoR2.Language.Call(this,token);
 }
 public static class RoR2Application{public static Action onLoad;}
}
namespace On.RoR2{
 public static class Language{
  public delegate string orig_GetLocalizedStringByToken(global::RoR2.Language self,string token);
  public delegate string hook_GetLocalizedStringByToken(orig_GetLocalizedStringByToken orig,global::RoR2.Language self,string token);
  public static event hook_GetLocalizedStringByToken GetLocalizedStringByToken;
  // Each hook gets as orig the chain of the hooks attached before it; the innermost reads the language's strings.
  internal static string Call(global::RoR2.Language self,string token){
   orig_GetLocalizedStringByToken chain=(language,key)=>language.strings.TryGetValue(key,out var text)?text:key;
   foreach(var hook in GetLocalizedStringByToken?.GetInvocationList()??Array.Empty<Delegate>()){var orig=chain;chain=(language,key)=>((hook_GetLocalizedStringByToken)hook)(orig,language,key);}
   return chain(self,token);
  }
 }
}
namespace TPDespair.ZetAspects{public static class Language{public static Dictionary<string,Dictionary<string,string>> tokens=new Dictionary<string,Dictionary<string,string>>();}}
namespace HarmonyLib{public static class HarmonyExtensions{public static void UnpatchSelf(this Harmony harmony)=>harmony.UnpatchAll(harmony.Id);}}
