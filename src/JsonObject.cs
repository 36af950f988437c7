/*
 * JsonObject and JsonArray are a Dictionary and a List that turn themselves into JSON text and
 * back through MiniJson. Parsing returns null when the parsed root is not the requested container
 * type. JSONHelper adds typed reads to any string-keyed dictionary and falls back to a default
 * when the dictionary is null or lacks the key.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Collections;
using Mimenia.SDK;
using JetBrains.Annotations;

public class JsonObject : Dictionary<string, object> {
    
    public JsonObject() : base() { }
    public JsonObject(IDictionary<string, object> _dictionary) : base(_dictionary) { }
    
    /// <summary>
    /// This read-only indexer goes through the Get extension, so obj["k", 5] yields 5 when "k" is
    /// absent.
    /// </summary>
    public object this[string _key, object _default] {
		get { return this.Get(_key, _default); }
    }

    public void Set(string _key, object _value) {
        this.Replace(_key, _value);
    }

    public string ToJson() {
        return ToJson(this);
    }
    
	public static string ToJson(JsonObject _object) {
		return MiniJson.Serialize(_object);
	}

    public static JsonObject FromJson(string _jsonString) {
        // The as-cast yields null rather than throwing when the text parses to something else,
        // such as an array.
        return MiniJson.Deserialize(_jsonString) as JsonObject;
    }

    public override string ToString() {
        // ToString never returns null: if pretty-printing gives null, the result is an empty
        // string.
        return JsonFormatter.prettyPrint(ToJson(this)) ?? string.Empty;
    }

}

public class JsonArray : List<object> {
	
    public JsonArray() : base() { }
    public JsonArray(IEnumerable<object> collection) : base(collection) { }
    public JsonArray(int capacity) : base(capacity) { }
	
	public string ToJson() {
		return ToJson(this);
	}
    
	public static string ToJson(JsonArray _object) {
		return MiniJson.Serialize(_object);
	}

    public static JsonArray FromJson(string _jsonString) {
        return MiniJson.Deserialize(_jsonString) as JsonArray;
    }

}

public static class JSONHelper {

    /// <summary>
    /// The stored value is converted with Cast, and _default is passed along so its type drives the
    /// conversion.
    /// </summary>
    public static TResult Get<TResult>(this Dictionary<string, object> _obj, string _key, TResult _default = default(TResult)) {
        if (_obj == null || !_obj.ContainsKey(_key)) return _default;
        return _obj[_key].Cast(_default);
    }

    /// <summary>
    /// When the key is missing, _value is left untouched, so the caller's current value acts as the
    /// default.
    /// </summary>
    public static void Get<TResult>(this Dictionary<string, object> _obj, string _key, ref TResult _value) {
        if (_obj == null || !_obj.ContainsKey(_key)) return;
        _value = _obj[_key].Cast(_value);
    }
    
    [NotNull]
    public static TResult GetForced<TResult>(this Dictionary<string, object> _obj, string _key) where TResult: new() {
        // A missing key gives a freshly constructed TResult instead of null, which is what the
        // NotNull contract relies on.
        if (_obj == null || !_obj.ContainsKey(_key)) return new TResult();
        return _obj[_key].CastNew<TResult>();
    }
    
}
