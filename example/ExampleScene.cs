using System;
using System.Collections.Generic;
using System.Reflection;
using AssetBundleManagement;
using AssetBundleManagement.ConfigData;
using PriraRen.Skeleton;
using PriraRen.Skeleton.Analytics.Managers;
using UnityEngine;

/// <summary>
/// The objects of the game's scene, as the engine's loader makes them.
/// </summary>
public class Scene
{
	public BootManager BootManager;
	public AssetServiceBootInstance AssetServiceBootInstance;
	public AssetService AssetService;
	public AssetBundleConfigFileUtility AssetBundleConfigFileUtility;
	public RemoteConfigManager RemoteConfigManager;
}

/// <summary>
/// Does the engine's part: builds the scene, with the serialized fields and assets the game's
/// scene holds, and runs frames.
/// </summary>
public static class ExampleScene
{
	private static List< GameObject > s_objects;

	public static Scene Build()
	{
		Engine.Reset();
		s_objects = new List< GameObject >();
		Scene scene = new Scene();

		AssetBundleGroup initialGroup = ScriptableObject.CreateInstance< AssetBundleGroup >();
		initialGroup.Name = "initial";
		initialGroup.IsRemoteHosted = true;
		initialGroup.AssetBundleDefinitions = new List< AssetBundleDefinition >
		{
			new AssetBundleDefinition { BundleName = "ui" },
			new AssetBundleDefinition { BundleName = "sounds" }
		};
		AssetBundleGroupConfig groupConfig = ScriptableObject.CreateInstance< AssetBundleGroupConfig >();
		Set( groupConfig, "AssetBundleGroups", new List< AssetBundleGroup > { initialGroup } );

		scene.RemoteConfigManager = Add< RemoteConfigManager >( "RemoteConfigManager" );
		scene.AssetBundleConfigFileUtility = Add< AssetBundleConfigFileUtility >( "AssetBundleConfigFileUtility" );
		scene.AssetService = Add< AssetService >( "AssetService",
			"m_assetBundleGroupConfig", groupConfig,
			"m_assetBundleConfigFileUtility", scene.AssetBundleConfigFileUtility );
		scene.AssetServiceBootInstance = Add< AssetServiceBootInstance >( "AssetServiceBootInstance",
			"m_assetBundleGroupConfig", groupConfig,
			"m_assetBundleConfigFileUtility", scene.AssetBundleConfigFileUtility,
			"m_assetService", scene.AssetService,
			"InitialGroupsToLoad", new List< AssetBundleGroup > { initialGroup } );
		scene.BootManager = Add< BootManager >( "BootManager",
			"m_bootInstances", new List< AbstractBootInstance > { scene.AssetServiceBootInstance } );

		foreach( GameObject gameObject in s_objects )
		{
			gameObject.SetActive( true );
		}
		return scene;
	}

	/// <summary>
	/// Runs frames until the condition holds; false when it does not within the given seconds.
	/// </summary>
	public static bool RunUntil( Func< bool > a_condition, float a_seconds = 15f )
	{
		float end = Time.realtimeSinceStartup + a_seconds;
		while( !a_condition() )
		{
			if( Time.realtimeSinceStartup > end )
			{
				return false;
			}
			Engine.RunFrame();
			System.Threading.Thread.Sleep( 1 );
		}
		return true;
	}

	/// <summary>
	/// A component on a new inactive game object, its serialized fields set from name and value
	/// pairs; Build activates every object once the scene is whole.
	/// </summary>
	private static T Add< T >( string a_name, params object[] a_fields ) where T : Component
	{
		GameObject gameObject = new GameObject( a_name );
		gameObject.SetActive( false );
		s_objects.Add( gameObject );
		T component = gameObject.AddComponent< T >();
		for( int i = 0; i < a_fields.Length; i += 2 )
		{
			Set( component, ( string )a_fields[ i ], a_fields[ i + 1 ] );
		}
		return component;
	}

	public static void Set( object a_target, string a_field, object a_value )
	{
		for( Type type = a_target.GetType(); type != null; type = type.BaseType )
		{
			FieldInfo field = type.GetField( a_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
			if( field != null )
			{
				field.SetValue( a_target, a_value );
				return;
			}
		}
		throw new MissingFieldException( a_target.GetType().Name, a_field );
	}
}
