/*
 * JSON helpers built on Newtonsoft.Json. DeserializeAsJObject and DeserializeAs<T> parse with
 * JsonConvert, Deserialize<T> still uses Unity's JsonUtility and is marked obsolete, and Serialize
 * writes any object with reference loops skipped.
 */
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

public class BTJsonUtil
{
    public static JObject DeserializeAsJObject(string json) {
        return JsonConvert.DeserializeObject<JObject>(json);
    }
    public static T DeserializeAs<T>(string json) {
        return JsonConvert.DeserializeObject<T>(json);
    }
    [Obsolete("Use DeserializeAs<T>(string json) or DeserializeAsJObject(string json) recommend")]
    public static T Deserialize<T>(string json) {
        return UnityEngine.JsonUtility.FromJson<T>(json);
    }
    // 序列化为JSON字符串
    public static string Serialize(object obj , bool minimum = true)
    {
        // 自定义序列化配置
        var settings = new JsonSerializerSettings {
            ReferenceLoopHandling = ReferenceLoopHandling.Ignore, // 忽略循环引用
            MissingMemberHandling = MissingMemberHandling.Ignore   // 忽略缺失字段
        };
        // With minimum true, null members are dropped, so {"a":1,"b":null} becomes {"a":1}; with
        // false, nulls are kept, and Formatting stays at Newtonsoft's default of None, so neither
        // branch indents the output.
        if (minimum) {
            settings.Formatting = Formatting.None; // 禁用美化（压缩数据）
            settings.NullValueHandling = NullValueHandling.Ignore;  // 忽略null值字段
        } else {
            settings.NullValueHandling = NullValueHandling.Include;
        }

        return JsonConvert.SerializeObject(obj, settings);
    }
}
