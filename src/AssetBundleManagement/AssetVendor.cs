using System;
using System.Collections.Generic;
using AssetBundleManagement.Exceptions;
using UnityEngine;
using UnityEngine.U2D;

namespace AssetBundleManagement
{
	/// <summary>
	/// Resolves assets from the bundles the loader currently holds and defers sprite atlas requests
	/// until bundles are ready.
	/// </summary>
	public class AssetVendor
	{
		private readonly AssetLoader m_assetLoader;

		private Dictionary<string, Action<SpriteAtlas>> m_atlasCallbackMap;

		//--------------------------------------------------------------------//
		// CONSTRUCTION + INITIALIZATION
		//--------------------------------------------------------------------//
		/// <summary>
		/// Vendor that loads assets that are currently in ASsetbundles
		/// </summary>
		public AssetVendor(AssetLoader a_assetLoader)
		{
			m_assetLoader = a_assetLoader;
			m_atlasCallbackMap = new Dictionary<string, Action<SpriteAtlas>>();

			// Atlas requests raised before the bundles load are queued here and answered later by
			// ResolveLateBoundAtlases.
			SpriteAtlasManager.atlasRequested += AtlasRequestHandler;
		}

		//--------------------------------------------------------------------//
		// PUBLIC
		//--------------------------------------------------------------------//
		/// <summary>
		/// Gets an already loaded asset
		/// 
		/// Eg: loadedAsset = AssetVendor.Get< Sprite >( "turtleSprite" );	
		/// 
		/// </summary>
		/// <param name="a_assetName">Name of the asset and assetbundle to find the asset in</param>
		/// <exception cref="AssetNotFoundException"></exception>
		public T Get< T >( string a_assetName ) where T : UnityEngine.Object
		{
			var bundle = GetContainingBundleForAsset( a_assetName );
			if( bundle == null )
			{
				throw new AssetNotFoundException( a_assetName, typeof( T ) );
			}

			return bundle.LoadAsset< T >( a_assetName );
		}

		private AssetBundle GetContainingBundleForAsset( string a_assetName )
		{
			var bundles = m_assetLoader.GetCurrentLoadedAssetBundles();
			foreach( var bundle in bundles )
			{
				if( bundle.Value.Contains( a_assetName ) )
				{
					return bundle.Value;
				}
			}
			return null;
		}

		/// <summary>
		/// Throws AssetNotFoundException if an atlas tag has no loaded bundle; call only after the
		/// bundles holding the atlases are loaded.
		/// </summary>
		public void ResolveLateBoundAtlases()
		{
			foreach( var tagCallbackPair in m_atlasCallbackMap )
			{
				var atlas = Get< SpriteAtlas >( tagCallbackPair.Key );
				tagCallbackPair.Value.Invoke( atlas );
			}
			
			// Cleared after resolving so each callback fires once.
			m_atlasCallbackMap = new Dictionary< string, Action< SpriteAtlas > >();
		}

		private void AtlasRequestHandler( string a_tag, Action< SpriteAtlas > a_action )
		{
			// Only one atlas request is allowed per tag at a given time
			if( !m_atlasCallbackMap.ContainsKey( a_tag ) )
			{
				m_atlasCallbackMap.Add( a_tag, a_action );
			}
		}
	}
}
