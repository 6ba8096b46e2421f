using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PriraRen.Skeleton
{
	/// <summary>
	/// One step of the boot; it says itself when it has finished.
	/// </summary>
	public abstract class AbstractBootInstance : MonoBehaviour
	{
		public bool IsBootFinished { get; protected set; }

		public abstract void Init();
	}

	/// <summary>
	/// Runs the boot instances in order, each once the previous one has finished.
	/// </summary>
	public class BootManager : MonoBehaviour
	{
		[SerializeField]
		private List< AbstractBootInstance > m_bootInstances = new List< AbstractBootInstance >();

		public bool IsBootFinished { get; private set; }

		private IEnumerator Start()
		{
			foreach( AbstractBootInstance bootInstance in m_bootInstances )
			{
				bootInstance.Init();
				while( !bootInstance.IsBootFinished )
				{
					yield return null;
				}
			}
			IsBootFinished = true;
		}
	}
}
