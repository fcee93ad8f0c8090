/*
 * Checks that a new DataManager has its config only after one frame, and then holds the share URL
 * and both ad orders without logging any error.
 */
using UnityEngine;
using Xunit;

public class ConfigTests
{
	[Fact]
	public void DataManagerLoadsTheConfigFile()
	{
		World.Fresh();
		DataManager dm = new GameObject("DataManager").AddComponent<DataManager>();
		Assert.False(dm.isConfigLoaded);
		Engine.Frame();
		Assert.True(dm.isConfigLoaded);
		Assert.Equal("http://maker-site-en.example/picpuz/", dm.sShareURL);
		Assert.Equal("6,2,5,9", dm.sAdOrderTitle);
		Assert.Equal("2,6,9,5", dm.sAdOrderEnd);
		Assert.Empty(Engine.Errors);
	}
}
