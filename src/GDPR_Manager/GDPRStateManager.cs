using System;
using UnityEngine;

namespace GDPR_Manager
{
	/// <summary>
	/// The SDKs register how they withdraw consent; an opt-out runs every one of them and is
	/// recorded, so the SDKs started on later launches keep it.
	/// </summary>
	public static class GDPRStateManager
	{
		private const string c_optedOutSaveKey = "GDPRStateManager_OptedOut";

		private static Action s_optOutActions;

		public static bool IsOptedOut { get { return PlayerPrefs.GetInt( c_optedOutSaveKey ) == 1; } }

		public static void AddOptOutAction( Action a_optOutAction )
		{
			s_optOutActions += a_optOutAction;
		}

		public static void SetOptOut()
		{
			PlayerPrefs.SetInt( c_optedOutSaveKey, 1 );
			s_optOutActions?.Invoke();
		}
	}
}
