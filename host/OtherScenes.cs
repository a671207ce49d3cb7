// The other modes' scenes: Training, MainBase, and the ZombieLander and ZCTest scenes.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	static void RegisterOtherScenes()
	{
	}
}
