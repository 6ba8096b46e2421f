/*
 * Shows one labelled figure in the save-conflict comparison. Its value comes straight from the
 * caller, and its label is found by matching the row's own SaveDataType against a lookup list.
 */
using I2.Loc;
using System.Collections.Generic;
using System.Linq;
using TMPro;
using UnityEngine;

public class SaveConflictDetailItem : MonoBehaviour
{
#pragma warning disable 0649
    [SerializeField] private TextMeshProUGUI m_name;
	[SerializeField] private TextMeshProUGUI m_quantity;
	[SerializeField] private SaveDataType m_saveDataType;
#pragma warning restore 0649

	#region Properties

	public SaveDataType SaveDataType
	{
		get
		{
			return m_saveDataType;
		}
	}

	#endregion Properties

	#region public

	/// <summary>
	/// Here the name is passed in directly; this overload uses no lookup.
	/// </summary>
	public void Init( string a_name, string a_quantity )
	{
		TMPLanguageFontDataHelper.Instance.SetTMPLocalisedText( m_name, a_name, TMP_FONT_STYLE.NO_OUTLINE );
		m_quantity.text = a_quantity;
	}

	public void Init( string a_quantity, List<LocalizedTermSaveType> a_localisationLookUp )
	{
		m_quantity.text = a_quantity;

		// If several entries share this type, the first one is used.
		var lookUpEntry = a_localisationLookUp.FirstOrDefault( entry => entry.m_saveDataType == m_saveDataType );
		// A placeholder label is used when the list has no entry for this type.
		string localTerm = "...";

		if( lookUpEntry != null )
		{
			localTerm = lookUpEntry.m_localisedTerm;
		}

		TMPLanguageFontDataHelper.Instance.SetTMPLocalisedText( m_name, localTerm, TMP_FONT_STYLE.NO_OUTLINE );
	}

	#endregion
}

/// <summary>
/// Pairs a localised label with the save type it names, and is set in the editor's lookup list.
/// </summary>
[System.Serializable]
public class LocalizedTermSaveType
{
#pragma warning disable 0649
	public LocalizedString m_localisedTerm;
	public SaveDataType m_saveDataType;
#pragma warning restore 0649
}
