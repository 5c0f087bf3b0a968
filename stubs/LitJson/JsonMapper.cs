// Stand-in for LitJson (its ILRuntime build): ToJson and ToObject hand on to Newtonsoft.Json;
// the ILRuntime redirection has nothing to do, since script types are real CLR types here.
// JsonData and PropertyMetadata are there as far as the two LitJson files of the framework use them.
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;

namespace LitJson
{
    public static class JsonMapper
    {
        private static readonly JsonSerializerSettings s_Settings = new JsonSerializerSettings
        {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore,
        };

        public static string ToJson(object obj) => JsonConvert.SerializeObject(obj, s_Settings);

        public static T ToObject<T>(string json) => JsonConvert.DeserializeObject<T>(json, s_Settings);

        public static void RegisterILRuntimeCLRRedirection(ILRuntime.Runtime.Enviorment.AppDomain appdomain) { }
    }

    /// <summary>A JSON value of LitJson's object model.</summary>
    public class JsonData
    {
    }

    public struct PropertyMetadata
    {
    }
}
