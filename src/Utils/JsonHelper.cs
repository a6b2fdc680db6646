/*
 * Extension methods that convert between JSON text and objects with Newtonsoft.Json.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Converters;
namespace WordEngineDLL.Utils
{
    /// <summary>
    /// Json解析器
    /// </summary>
    public static class JsonHelper
    {
        /// <summary>
        /// Json字符串转化为对象实体集合对象
        /// </summary>
        public static object ToJson(this string Json)
        {
            // Deserializing without a type gives an untyped Json.NET token object rather than an
            // entity.
            return Json == null ? null : JsonConvert.DeserializeObject(Json);
        }
        /// <summary>
        /// On a string, ToJson binds to the deserializing overload above, because string is the
        /// closer match. Any other object is serialized, with dates written as yyyy-MM-dd HH:mm:ss.
        /// </summary>
        public static string ToJson(this object obj)
        {
            IsoDateTimeConverter timeConverter = new IsoDateTimeConverter { DateTimeFormat = "yyyy-MM-dd HH:mm:ss" };
            return JsonConvert.SerializeObject(obj, new JsonConverter[] { timeConverter });
        }
        public static T ToObject<T>(this string Json)
        {
            // A null input yields default(T), which is null for reference types.
            return Json == null ? default(T) : JsonConvert.DeserializeObject<T>(Json);
        }
    }
}
