// Stand-in for the I2 Localization plug-in, a small working replacement: terms are translated from
// the shipped file StreamingAssets/Localization.txt, one "term=text" a line.
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace I2.Loc
{
	public static class LocalizationManager
	{
		private static Dictionary< string, string > s_translations;

		/// <summary>
		/// A term the file lacks gives the term itself.
		/// </summary>
		public static string GetTranslation( string a_term )
		{
			if( s_translations == null )
			{
				s_translations = new Dictionary< string, string >();
				foreach( string line in File.ReadAllLines( Path.Combine( Application.streamingAssetsPath, "Localization.txt" ) ) )
				{
					int separator = line.IndexOf( '=' );
					if( separator > 0 )
					{
						s_translations[ line.Substring( 0, separator ) ] = line.Substring( separator + 1 );
					}
				}
			}
			return a_term != null && s_translations.TryGetValue( a_term, out string translation ) ? translation : a_term;
		}
	}

	[System.Serializable]
	public struct LocalizedString
	{
		public string mTerm;

		public static implicit operator string( LocalizedString a_localizedString )
		{
			return LocalizationManager.GetTranslation( a_localizedString.mTerm );
		}

		public static implicit operator LocalizedString( string a_term )
		{
			return new LocalizedString { mTerm = a_term };
		}
	}
}
