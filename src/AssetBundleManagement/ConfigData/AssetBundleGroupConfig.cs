/*
 * ScriptableObject that holds the HD and SD variant suffixes and the list of bundle groups. It
 * exposes the groups by name through a map that is built lazily, and it gives the streaming assets
 * folder where bundles are loaded and saved.
 */
using UnityEngine;
using System.Collections.Generic;
using System.IO;

namespace AssetBundleManagement.ConfigData
{
	[CreateAssetMenu( fileName = "AssetBundleGroupConfig", menuName = "Data/AssetBundleGroupConfig", order = 0 )]
	public class AssetBundleGroupConfig : ScriptableObject
	{
		[Header( "Variant Definitions" )]
		public string HdVariantSuffix;
		public string SdVariantSuffix;
		[Header( "Asset Groups" ), SerializeField]
		private List< AssetBundleGroup > AssetBundleGroups;
		private Dictionary< string, AssetBundleGroup > m_assetBundleGroupMap;

		public Dictionary< string, AssetBundleGroup > AssetBundleGroupMap
		{
			get
			{
				// The map is built on first access, so later edits to AssetBundleGroups do not
				// show up in it.
				if( m_assetBundleGroupMap == null )
				{
					CreateMap();
				}
				return m_assetBundleGroupMap;
			}
		}

		public static string Subfolder
		{
			get
			{
				return "AssetBundles";
			}
		}

		public static string AssetBundleLoadPath
		{
			get
			{
				var path = Path.Combine( Application.streamingAssetsPath, Subfolder );
				Debug.Log( "streaming path = " + path );
				return path;
			}
		}

		public static string AssetBundleSavePath
		{
			get
			{
				// Returns the same folder as AssetBundleLoadPath.
				var path = Path.Combine( Application.streamingAssetsPath, Subfolder );
				Debug.Log( "streaming path = " + path );
				return path;
			}
		}

		public List< AssetBundleDefinition > GetAssetBundleDefinitions( string a_groupName )
		{
			// An unknown group name throws KeyNotFoundException.
			return AssetBundleGroupMap[ a_groupName ].AssetBundleDefinitions;
		}

		private void CreateMap()
		{
			m_assetBundleGroupMap = new Dictionary< string, AssetBundleGroup >();
			for( int i = 0; i < AssetBundleGroups.Count; i++ )
			{
				// Dictionary.Add throws if two groups share a Name.
				m_assetBundleGroupMap.Add( AssetBundleGroups[ i ].Name, AssetBundleGroups[ i ] );
			}
		}
	}
}
