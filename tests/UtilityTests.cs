using System;
using System.Security.Cryptography;
using Xunit;

public class UtilityTests
{
	[Fact]
	public void CryptGivesTheTextBackOnlyWithItsPassword()
	{
		string secret = Crypt.Encrypt("走れ 123", "password");
		Assert.NotEqual("走れ 123", secret);
		Assert.Equal("走れ 123", Crypt.Decrypt(secret, "password"));
		string wrong;
		try { wrong = Crypt.Decrypt(secret, "passw0rd"); }
		catch (CryptographicException) { wrong = null; }
		Assert.NotEqual("走れ 123", wrong);
	}

	[Fact]
	public void JapanAndUnixTimeConvertAKnownInstantBothWays()
	{
		// 2014-04-01 00:00 in Japan is 2014-03-31 15:00 UTC, 1396278000 seconds after the epoch.
		Assert.Equal(new DateTime(2014, 4, 1, 0, 0, 0), JapanTime.ToDateTime(1396278000));
		Assert.Equal(1396278000, JapanTime.ToUnixTime(new DateTime(2014, 4, 1, 0, 0, 0)));
		Assert.Equal("2014/04/01 00:00:00", JapanTime.ToTimestamp(new DateTime(2014, 3, 31, 15, 0, 0, DateTimeKind.Utc)));
		Assert.Equal(new DateTime(2014, 3, 31, 15, 0, 0, DateTimeKind.Utc), UnixTime.ToDateTime(1396278000));
		Assert.Equal(1396278000, UnixTime.ToUnixTime(new DateTime(2014, 3, 31, 15, 0, 0, DateTimeKind.Utc)));
	}

	[Fact]
	public void ASerializedDictionaryAnswersTheKeysOfItsArray()
	{
		var dictionary = new IntDictionary { DictionaryList = new[]
		{
			new IntDictionary.IntKeyValue { key = "coin", value = 100 },
			new IntDictionary.IntKeyValue { key = "seal", value = 5 },
			new IntDictionary.IntKeyValue { key = "coin", value = 7 },
		} };
		Assert.Equal(2, dictionary.Count);
		Assert.Equal(100, dictionary["coin"]);
		Assert.True(dictionary.ContainsKey("seal"));
		Assert.False(dictionary.ContainsKey("heart"));
	}
}
