/*
 * Checks the JSON helpers end to end: typed reads with defaults and conversions, writing and
 * re-reading, indented versus compact output, and rejection of bad or mismatched input.
 */
using System.Collections.Generic;
using Xunit;

public class JsonTests
{
    [Fact]
    public void ReadsWritesAndConvertsValues()
    {
        var obj = JsonObject.FromJson("{\"name\":\"fox\",\"level\":3,\"speed\":1.5,\"tags\":[1,\"a\"],\"inner\":{\"x\":true}}");
        Assert.Equal("fox", obj.Get<string>("name"));
        Assert.Equal(3, obj.Get<int>("level"));
        Assert.Equal(1.5f, obj.Get<float>("speed"));
        Assert.Equal(7, obj.Get("missing", 7));
        // Integers are stored as long (1L), so Get<int> must convert; GetForced on a missing key
        // yields an empty array, not null.
        Assert.Equal(new List<object> { 1L, "a" }, obj.GetForced<JsonArray>("tags"));
        Assert.Empty(obj.GetForced<JsonArray>("missing"));
        Assert.Equal(true, obj.GetForced<JsonObject>("inner")["x"]);
        int level = 9, kept = 9;
        // The ref overload overwrites only on a hit: level becomes 3, kept stays 9.
        obj.Get("level", ref level);
        obj.Get("missing", ref kept);
        Assert.Equal((3, 9), (level, kept));
        Assert.Equal("dflt", obj["missing", "dflt"]);

        obj.Set("level", 4);
        Assert.Equal(4, JsonObject.FromJson(obj.ToJson()).Get<int>("level"));
        // ToString indents with a newline and two spaces, while ToJson stays compact as the array
        // case shows.
        Assert.Contains("\n  \"name\": \"fox\"", obj.ToString());

        var array = JsonArray.FromJson("[1, 2.5, null]");
        Assert.Equal(new List<object> { 1L, 2.5, null }, array);
        Assert.Equal("[1,2.5,null]", array.ToJson());
        // FromJson returns null both for unparseable text and when the root kind does not match
        // the requested type.
        Assert.Null(JsonObject.FromJson("not json"));
        Assert.Null(JsonObject.FromJson("[1]"));
        Assert.Null(JsonArray.FromJson("{}"));
    }
}
