using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// JsonUtility reads and writes objects only, so a list is stored inside a wrapper object as
/// {"Items":[...]}.
/// </summary>
public static class JsonHelper
{
    public static List<T> FromJson<T>(string json)
    {
        var wrapper = JsonUtility.FromJson<Wrapper<T>>(json);
        return wrapper == null ? null : wrapper.Items;
    }

    public static string ToJson<T>(List<T> list)
    {
        var wrapper = new Wrapper<T>();
        wrapper.Items = list;
        return JsonUtility.ToJson(wrapper);
    }

    [Serializable]
    private class Wrapper<T>
    {
        public List<T> Items;
    }
}
