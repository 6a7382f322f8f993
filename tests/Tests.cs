using UnityEngine;
using UnityEngine.UI;
using Xunit;

// The engine's state is static: one test at a time.
[assembly: CollectionBehavior (DisableTestParallelization = true)]

public class Tests {
	[Fact]
	public void RoundResults () {
		GameObject.all.Clear ();
		PlayerPrefs.SetInt ("P1time", 40);
		PlayerPrefs.SetInt ("P1count", 3);
		var show = new GameObject ("results").AddComponent<Score_show> ();
		show.p1txt = new GameObject ("p1txt").AddComponent<Text> ();
		show.p2txt = new GameObject ("p2txt").AddComponent<Text> ();
		Engine.Frame ();
		Assert.Contains ("Round score: -40+3x10=-10points", show.p1txt.text);
		Assert.Contains ("Round Score: +40+2x10=60points", show.p2txt.text);
	}
}
