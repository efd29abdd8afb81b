/*
 * Thin wrapper that turns a JSON string into a T using Newtonsoft.Json's defaults.
 */
using System;
using Newtonsoft.Json;

public class JsonConvertHelper
{
    public static T Convert<T>(string jsonData) where T : new()
    {
        return JsonConvert.DeserializeObject<T>(jsonData);
    }
}
