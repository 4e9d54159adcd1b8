/*
 * Plain serializable records for a series and its characters. Every field is a string, including
 * dates and flags, so no values are parsed or checked here. A series owns its characters through a
 * list, and each character also repeats its series id. MCZClasses has no members.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
/// <summary>
/// Serializable lets Unity's serializer read and write these public fields.
/// </summary>
[System.Serializable]
public class SerieItem {

	public string _serie_id;

	public string _serie_name_cn;

	public string _serie_name_zh;

	public string _serie_name_en;

	public string _serie_name_jp;

	public string _serie_list_image_url;

	public string _serie_inner_image_url;

	public string _serie_watermark_url;

	public string _serie_redirect_url;

	public string _serie_stamp_id;

	public string _serie_frame_id;

	public string _serie_bubble_id;

	/// <summary>
	/// Start and end dates are kept as unparsed strings.
	/// </summary>
	public string _serie_expiry_start_date;

	public string _serie_expiry_end_date;

	public string _serie_if_offline;

	public string _serie_access_type;

	public string _serie_access_region;

	public string _serie_multiple_flag;

	public string _serie_light_flag;

	public string _serie_earse_flag;

	public string _serie_filter_flag;

	/// <summary>
	/// Each CharacterItem in this list also carries its own _serie_id.
	/// </summary>
	public List<CharacterItem> _serie_character_list;

	public string _lightPresetType;

	/// <summary>
	/// Logs a subset of the fields as one multi-line message. A null field is concatenated as empty
	/// text.
	/// </summary>
	public void ShowSerieItemDetail()
	{
		Debug.Log(string.Concat(new string[]
		{
			"_serie_id = ",
			this._serie_id,
			"\n_serie_name_cn = ",
			this._serie_name_cn,
			"\n_serie_light_flag = ",
			this._serie_light_flag,
			"\n_serie_earse_flag = ",
			this._serie_earse_flag,
			"\n_serie_filter_flag = ",
			this._serie_filter_flag,
			"\n_serie_multiple_flag = ",
			this._serie_multiple_flag,
			"\n_serie_stamp_id = ",
			this._serie_stamp_id,
			"\n_serie_bubble_id = ",
			this._serie_bubble_id,
			"\n_serie_frame_id = ",
			this._serie_frame_id,
			"\n_lightPresetType = ",
			this._lightPresetType
		}));
	}
}
[System.Serializable]
public class CharacterItem
{
	public string _character_id;

	public string _serie_id;

	public string _character_version;

	public string _character_info_xml_url;

	/// <summary>
	/// Separate asset bundle URLs exist per target platform.
	/// </summary>
	public string _character_ios_assetbunle_url;

	public string _character_android_assetbundle_url;

	public string _character_u3d_assetbundle_url;

	public string _character_name_cn;

	public string _character_name_zh;

	public string _character_name_en;

	public string _character_name_jp;

	public string _character_list_image_url;

	public string _character_expiry_start_date;

	public string _character_expiry_end_date;

	public string _character_if_offline;

	public string _character_access_region_type;

	public string _character_access_region;

	public string _character_exist;
}
/// <summary>
/// Declares no members.
/// </summary>
public class MCZClasses
{

}
