/*
 * Checks the asset bundle config data: the message of AssetBundleLoadException, the lookup of
 * groups by name in AssetBundleGroupConfig, and the lookup of definitions by name in a group. The
 * Group helper builds groups in code through ScriptableObject.CreateInstance. The assembly
 * attribute turns off parallel runs for every test class, because all of them share static stub
 * state such as the Application paths, PlayerPrefs and ArgoService fields.
 */
using System.Collections.Generic;
using AssetBundleManagement.ConfigData;
using AssetBundleManagement.Exceptions;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior( DisableTestParallelization = true )]

public class AssetBundleConfigTests
{
	private static AssetBundleGroup Group( string a_name, params string[] a_bundles )
	{
		AssetBundleGroup group = ScriptableObject.CreateInstance< AssetBundleGroup >();
		group.Name = a_name;
		group.AssetBundleDefinitions = new List< AssetBundleDefinition >();
		foreach( string bundle in a_bundles )
		{
			group.AssetBundleDefinitions.Add( new AssetBundleDefinition { BundleName = bundle } );
		}
		return group;
	}

	[Fact]
	public void LoadExceptionNamesEveryFailedBundle()
	{
		// Expects the failed names joined with ", " inside quotes, and empty quotes for a null
		// list.
		Assert.Contains( "'ui, sprites'", new AssetBundleLoadException( new List< string > { "ui", "sprites" } ).Message );
		Assert.Contains( "Asset Bundles ''", new AssetBundleLoadException( null ).Message );
	}

	[Fact]
	public void GroupConfigMapsGroupsByName()
	{
		AssetBundleGroupConfig config = ScriptableObject.CreateInstance< AssetBundleGroupConfig >();
		// AssetBundleGroups is a non-public field, so it is filled by reflection.
		typeof( AssetBundleGroupConfig ).GetField( "AssetBundleGroups", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic )
			.SetValue( config, new List< AssetBundleGroup > { Group( "initial", "ui", "sprites" ), Group( "late", "music" ) } );

		Assert.Equal( "music", config.GetAssetBundleDefinitions( "late" )[ 0 ].BundleName );
		// An unknown group name is expected to throw instead of giving an empty list.
		Assert.Throws< KeyNotFoundException >( () => config.GetAssetBundleDefinitions( "missing" ) );
	}

	[Fact]
	public void GroupFindsDefinitionByName()
	{
		AssetBundleGroup group = Group( "initial", "ui", "sprites" );

		Assert.Same( group.AssetBundleDefinitions[ 1 ], group.GetDefinitionByName( "sprites" ) );
		// An unknown bundle name is expected to give null.
		Assert.Null( group.GetDefinitionByName( "music" ) );
	}
}
