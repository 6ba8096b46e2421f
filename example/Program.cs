using System;
using UnityEngine;

/// <summary>
/// The start: builds the scene and runs frames until the boot is done.
/// </summary>
public static class Program
{
	public static int Main()
	{
		try
		{
			Scene scene = ExampleScene.Build();
			if( !ExampleScene.RunUntil( () => scene.BootManager.IsBootFinished ) )
			{
				Console.Error.WriteLine( "The boot did not finish." );
				return 1;
			}
			foreach( var bundle in scene.AssetService.GetAssetLoader().GetCurrentLoadedAssetBundles() )
			{
				Console.WriteLine( "Loaded bundle: " + bundle.Key );
			}
			Console.WriteLine( "Boot finished, progress " + scene.AssetServiceBootInstance.GetProgress() );
			return 0;
		}
		catch( Exception exception )
		{
			Console.Error.WriteLine( "The boot threw: " + exception );
			return 1;
		}
	}
}
