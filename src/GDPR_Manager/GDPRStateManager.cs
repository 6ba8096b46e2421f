using System;

namespace GDPR_Manager
{
	/// <summary>
	/// The SDKs register how they withdraw consent; an opt-out runs every one of them.
	/// </summary>
	public static class GDPRStateManager
	{
		private static Action s_optOutActions;

		public static void AddOptOutAction( Action a_optOutAction )
		{
			s_optOutActions += a_optOutAction;
		}

		public static void SetOptOut()
		{
			s_optOutActions?.Invoke();
		}
	}
}
