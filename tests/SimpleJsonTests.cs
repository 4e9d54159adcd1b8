/*
 * Literal replies are parsed with SimpleJSON to fix how nodes turn into strings, how absent keys
 * and non-array roots read, and which malformed inputs throw FormatException.
 */
using System;
using SimpleJSON;
using Xunit;

// The JSON replies the app reads: series order lists, contests and upload results.
public class SimpleJsonTests
{
	[Fact]
	public void AnArrayOfObjectsIsReadByKey()
	{
		// Numbers stay text: 7 reads as "7", and 2.5e1 comes back as "2.5e1" after a round trip
		// through ToString.
		JSONArray list = JSON.Parse("[{\"serie_id\":\"12\"}, {\"serie_id\": 7, \"likes\": [1, 2.5e1]}]").AsArray;
		Assert.Equal(2, list.Count);
		Assert.Equal("12", (string)list[0]["serie_id"]);
		Assert.Equal("7", (string)list[1]["serie_id"]);
		Assert.Equal("2.5e1", (string)JSON.Parse(list.ToString()).AsArray[1]["likes"][1]);
	}

	[Fact]
	public void ABareValueComparesAsAString()
	{
		JSONArray reply = JSON.Parse("[\"1\", \"http:\\/\\/host\\/a b.jpg\", \"\\u4e2d\"]").AsArray;
		string tag = reply[0] + string.Empty;
		Assert.Equal("1", tag);
		Assert.Equal("http://host/a b.jpg", reply[1] + string.Empty);
		Assert.Equal("中", (string)reply[2]);
		Assert.Equal("-9", JSON.Parse("[-9]").AsArray[0] + string.Empty);
	}

	[Fact]
	public void AMissingKeyReadsAsNull()
	{
		// An absent key and a JSON null both cast to a null string and compare equal to null; an
		// index past the end of an empty array does too, yet concatenates as an empty string.
		JSONNode contest = JSON.Parse("[{\"contestid\":\"3\", \"name\":null}]").AsArray[0];
		Assert.Null((string)contest["en_name"]);
		Assert.True(contest["en_name"] == null);
		Assert.Null((string)contest["name"]);
		Assert.False(contest["contestid"] == null);
		Assert.True(JSON.Parse("[]").AsArray[4] == null);
		Assert.Equal(string.Empty, JSON.Parse("[]").AsArray[4] + string.Empty);
	}

	[Fact]
	public void AReplyThatIsNotAnArrayReadsAsAnEmptyOne()
	{
		// An object or string root reads as an empty array, while its keys stay readable.
		JSONNode reply = JSON.Parse("{\"error\": \"no token\"}");
		Assert.Equal(0, reply.AsArray.Count);
		Assert.Equal("no token", (string)reply["error"]);
		Assert.Equal(0, JSON.Parse("\"1\"").AsArray.Count);
		// HTML and an unterminated array throw instead of reading as empty.
		Assert.Throws<FormatException>(() => JSON.Parse("<html>error</html>"));
		Assert.Throws<FormatException>(() => JSON.Parse("[1, 2"));
	}
}
