using System;
using System.IO;
using System.Reflection;
using UnityEngine;

/// <summary>
/// A new launch of the game for each test: the static state of the game and its stand-ins is
/// cleared as a new process would have it, then the example's scene is built.
/// </summary>
public static class TestScene
{
	public static Scene Launch( string a_persistentDataPath = null )
	{
		foreach( Type type in typeof( Engine ).Assembly.GetTypes() )
		{
			if( type == typeof( Application ) || type.ContainsGenericParameters )
			{
				continue;
			}
			foreach( FieldInfo field in type.GetFields( BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic ) )
			{
				if( !field.IsInitOnly && !field.IsLiteral )
				{
					field.SetValue( null, field.FieldType.IsValueType ? Activator.CreateInstance( field.FieldType ) : null );
				}
			}
		}
		Application.persistentDataPath = a_persistentDataPath ?? Directory.CreateTempSubdirectory().FullName;
		Application.streamingAssetsPath = Path.Combine( AppContext.BaseDirectory, "StreamingAssets" );
		Application.version = "1.0.0";
		Application.platform = RuntimePlatform.Android;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Application.LastOpenedURL = null;
		return ExampleScene.Build();
	}

	/// <summary>
	/// What the action writes to the console.
	/// </summary>
	public static string Output( Action a_action )
	{
		TextWriter console = Console.Out;
		StringWriter output = new StringWriter();
		Console.SetOut( output );
		try
		{
			a_action();
		}
		finally
		{
			Console.SetOut( console );
		}
		return output.ToString();
	}
}

public static class SceneParts
{
	/// <summary>
	/// Presses a button that a component holds in a serialized field.
	/// </summary>
	public static void Press( object a_owner, string a_buttonField )
	{
		Get< UnityEngine.UI.Button >( a_owner, a_buttonField ).onClick.Invoke();
	}

	public static T Get< T >( object a_owner, string a_field )
	{
		for( Type type = a_owner.GetType(); type != null; type = type.BaseType )
		{
			FieldInfo field = type.GetField( a_field, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly );
			if( field != null )
			{
				return ( T )field.GetValue( a_owner );
			}
		}
		throw new MissingFieldException( a_owner.GetType().Name, a_field );
	}

	public static string Text( object a_owner, string a_field )
	{
		return Get< TMPro.TextMeshProUGUI >( a_owner, a_field ).text;
	}
}
