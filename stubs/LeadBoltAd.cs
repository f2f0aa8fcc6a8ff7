// Stand-in for the LeadBolt ad plug-in's component, the one on the object named LeadBoltAd:
// an ad service is not rebuilt, so asking for an interstitial prints that it was asked for and
// shows none.
using UnityEngine;

[System.Serializable]
public class LeadBoltAd : MonoBehaviour
{
	public virtual void ShowInter()
	{
		UnityStandIn.Engine.Print("ad: interstitial asked for, none shown");
	}
}
