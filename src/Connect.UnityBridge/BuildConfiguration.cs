/*
 * A serializable record of the app name, numeric version, git branch and build-type flags.
 */
using System;
using UnityEngine;

namespace Connect.UnityBridge
{
	[Serializable]
	public class BuildConfiguration
	{
		public string AppName;
		public int AppVersion;
		public string GitBranch;
		public bool IsDebugBuild;
		public bool IsReleaseBuild;
	}
}
