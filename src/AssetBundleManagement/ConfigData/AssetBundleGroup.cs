/*
 * ScriptableObject asset listing the bundle definitions of one named group, with a flag saying
 * whether the group is hosted remotely.
 */
using UnityEngine;
using System.Collections.Generic;

namespace AssetBundleManagement.ConfigData
{
	[CreateAssetMenu( fileName = "AssetBundleGroup", menuName = "Data/AssetBundleGroup", order = 1 )]
	public class AssetBundleGroup : ScriptableObject
	{
		public string Name;
		public bool IsRemoteHosted;
		public List< AssetBundleDefinition > AssetBundleDefinitions;

		public AssetBundleDefinition GetDefinitionByName( string a_name )
		{
			// Linear scan that returns the first definition with a matching name, or null if none
			// matches.
			foreach( AssetBundleDefinition assetBundleDefinition in AssetBundleDefinitions )
			{
				if( assetBundleDefinition.BundleName == a_name )
				{
					return assetBundleDefinition;
				}
			}
			return null;
		}
	}
}
