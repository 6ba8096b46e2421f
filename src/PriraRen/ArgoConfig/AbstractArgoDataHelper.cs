using Endemol.SDK.Argo.Models;
using UnityEngine;

namespace PriraRen.ArgoConfig
{
	/// <summary>
	/// Moves the game's data into and out of the cloud user object.
	/// </summary>
	public abstract class AbstractArgoDataHelper : MonoBehaviour
	{
		public abstract void LoadLocalDataIntoUserObject( UserV3 a_user );
		public abstract void SetDataFromCloud( UserV3 a_user );
	}
}
