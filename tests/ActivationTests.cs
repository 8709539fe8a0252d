using System;
using UnityEngine;
using Xunit;

public class ActivationTests
{
	[Fact]
	public void FirstCheckIsRefusedAndSavesNothing()
	{
		string output = Game.Play("scene Active", "wait 0.2");
		// The server decodes each posted pair and prints it as name=value, so this line proves the
		// first check posts the device's unique identifier as mac_id.
		Assert.Contains("check-actived.php mac_id=" + SystemInfo.deviceUniqueIdentifier + " -> refused", output);
		Assert.Contains("failed", output);
		Assert.False(PlayerPrefs.HasKey("activeCode"));
		Assert.Equal("Active", UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
	}

	[Fact]
	public void WithTheServerDownRetryAsksAgain()
	{
		string hosts = Environment.GetEnvironmentVariable("STANDIN_HOSTS");
		Environment.SetEnvironmentVariable("STANDIN_HOSTS", "appstore.example=127.0.0.1:9");
		try
		{
			string output = Game.Play("scene Active", "wait 0.2", "click Retry", "wait 0.2");
			// Splitting on the text and subtracting one counts its occurrences: one error for the
			// scene's first check and one for the retry.
			Assert.Equal(2, output.Split("WWW Error").Length - 1);
		}
		finally { Environment.SetEnvironmentVariable("STANDIN_HOSTS", hosts); }
	}

	[Fact]
	public void EachLicenceCallPostsItsFieldsAndIsRefused()
	{
		string output = Game.Play("scene Active", "wait 0.2",
			"call RequestHttp RequestHttp.sendRequesCheckActiveRequire \"2.1\"",
			"call RequestHttp RequestHttp.sendRequestActiveApp \"dev\" \"CODE\"",
			"call RequestHttp RequestHttp.sendInfo \"dev\" \"52\" \"kid@mail.example\" \"0100\"",
			"call RequestHttp RequestHttp.sendRequestDeactivate \"dev\" \"52\"", "wait 0.2");
		Assert.Contains("active-require.php version=2.1 -> refused", output);
		Assert.Contains("active.php mac_id=dev code=CODE -> refused", output);
		Assert.Contains("update-info.php mac_id=dev code_active_id=52 email=kid@mail.example phone=0100 -> refused", output);
		Assert.Contains("deactive.php mac_id=dev code_active_id=52 -> refused", output);
		// Five failures: the scene's own first check plus the four calls made here, each refused.
		Assert.Equal(5, output.Split("failed").Length - 1);
		Assert.False(PlayerPrefs.HasKey("activeCode"));
	}

	[Fact]
	public void EmailCheckAndTestData()
	{
		string output = Game.Play("scene Active",
			"call RequestHttp RequestHttp.checkValidateEmail \"kid@mail.example\"",
			"call RequestHttp RequestHttp.checkValidateEmail \"kid@@mail\"",
			"call RequestHttp RequestHttp.DoTest");
		// The shell echoes each command after "> " and prints a call's return value after "-> ",
		// so this pins True to the first address and False to the second.
		Assert.Contains("-> True\n> call RequestHttp RequestHttp.checkValidateEmail \"kid@@mail\"\n-> False", output);
		Assert.Contains("1 - Dog\n2 - Cat", output);
	}
}
