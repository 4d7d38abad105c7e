/*
 * Scene singleton for auto-branch state. Setting the AutoBranchFlag property also shows or hides
 * InfoTxt to match. InitAwake clears the flag, creates an empty route list and sets the playing
 * route to -1; Start then deactivates the object. Each method in the Auto region writes the field
 * directly, leaving InfoTxt as it is, and returns a fixed value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Qualalin.Lib;
using Qualalin.Util;

namespace Qualalin.iLog
{
	public class AutoBranch : SingletonMonoBehaviour<AutoBranch>
	{
		[SerializeField]
		private bool autoBranchFlag;

		public bool AutoBranchFlag
		{
			get { return autoBranchFlag; }
			set
			{
				autoBranchFlag = value;
				this.InfoTxt.gameObject.SetActive(autoBranchFlag);
			}
		}

		[SerializeField]
		private AutoBranchData data;

		[SerializeField]
		private List<int> playedRoute;

		[SerializeField]
		private int playingRoute;

		[SerializeField]
		private int playingChoice;

		[SerializeField]
		private Text InfoTxt;

		#region ---- [Initialize] ----

		protected override void InitAwake()
		{
			this.AutoBranchFlag = false;
			// The list is created with capacity 8 and holds no routes.
			this.playedRoute = new List<int>(8);
			this.playingRoute = -1;
		}

		private void Start()
		{
			this.gameObject.SetActive(false);
		}
		#endregion

		#region ---- [Auto] ----
		public bool InputAutoFlag()
		{
			return false;
		}

		public void SetPlayingRoute()
		{
			autoBranchFlag = false;
		}
		public void SetPlayedRoute(string szFlagName)
		{
			autoBranchFlag = false;
		}

		public bool CompleteRoute()
		{
			autoBranchFlag = false;
			return true;
		}

		public int GetSelectionLabel(string szScriptName)
		{
			autoBranchFlag = false;
			
			return -1;
		}
		#endregion
	}
}
