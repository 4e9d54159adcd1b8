/*
 * Builds a two-level lookup of lighting presets, first by type and then by preset name, from XML
 * elements, and pushes a chosen type's values onto every active LightPresetCtr below this object.
 * The lookup is a static dictionary that GetLightPresetDictionary clears and rebuilds on each
 * call. GetValueFromDictionary reads it and falls back to a defaultObj built in Awake whenever a
 * name or type is missing. ResetLightPresetCtrValues uses each controller's GameObject name as the
 * preset name, and MakeXML writes the controllers' current values out to a file.
 */
using UnityEngine;
using System.Xml;
using System.Globalization;
using System.Collections.Generic;

public class SetPresetXML : MonoBehaviour
{

    public static SetPresetXML GetInstance
    {
        get { return _instance; }
    }


    /// <summary>
    /// Set in Awake; GetInstance returns null until then, and a later Awake replaces it.
    /// </summary>
    private static SetPresetXML _instance;

    /// <summary>
    /// Static, so it outlives this component and is shared across instances; outer keys are the
    /// type attribute, inner keys the preset name attribute.
    /// </summary>
    public static Dictionary<string, Dictionary<string, Light_Preset_Object>> dic_preset_type = new Dictionary<string, Dictionary<string, Light_Preset_Object>>();
    private Light_Preset_Object defaultObj;

    void Awake()
    {
        _instance = this;
        // Fallback returned for any failed lookup; its shadowAngle, shadowDistance and
        // lightColorSaturationNew match the defaults used when those XML attributes are missing.
        defaultObj = new Light_Preset_Object();
        defaultObj.name = "Light_inhouse";
        defaultObj.lightDirection_H = 0.8f;
        defaultObj.lightDirection_V = 0.5f;
        defaultObj.shadowIntensity = 0.4f;
        defaultObj.lightColorSaturation = 0;
        defaultObj.lightIntensity = 1;
        defaultObj.modelBrightness = 0.4f;
        defaultObj.lightColor = 0.86f;
        defaultObj.shadowQuality = 0;
        defaultObj.environmentIntensity = 0.45f;
        defaultObj.shadowAngle = 270;
        defaultObj.shadowDistance = 0.5f;
        defaultObj.lightColorSaturationNew = 0.5f;
    }

    /// <summary>
    /// 用xml里的数据，builid一个以类型(office、living、kitchen等)为key，值为dic_presetName为key，值为obj的字典
    /// </summary>
    public static void GetLightPresetDictionary(XmlElement _nodeList)
    {
        // Each call replaces the whole lookup, so presets from an earlier XML do not survive.
        dic_preset_type.Clear();

        // foreach casts every child node to XmlElement, so a comment or text node among the
        // children throws InvalidCastException; the inner loop behaves the same way.
        foreach (XmlElement elementUserType in _nodeList)//each preset type elements
        {
            string typeName = elementUserType.GetAttribute("type");
            Dictionary<string, Light_Preset_Object> dic_preset = new Dictionary<string, Light_Preset_Object>();

            Debug.Log("~~~~~~~~~" + typeName + "~~~~~~~~~~~~~");
            foreach (XmlElement elementPreset in elementUserType)//each preset elements
            {
                Light_Preset_Object obj_preset = new Light_Preset_Object();
                // Only the attributes below are read; lightDirection_H, lightDirection_V,
                // lightColorSaturation and modelBrightness stay 0 on presets loaded here, unlike
                // defaultObj.
                obj_preset.name = elementPreset.GetAttribute("name");

                // float.Parse throws on a missing or malformed attribute. The XML's values use a
                // dot decimal, so they are read with the invariant culture on every locale.
                obj_preset.shadowIntensity = float.Parse(elementPreset.GetAttribute("shadowIntensity"), CultureInfo.InvariantCulture);

                obj_preset.lightIntensity = float.Parse(elementPreset.GetAttribute("lightIntensity"), CultureInfo.InvariantCulture);

                obj_preset.lightColor = float.Parse(elementPreset.GetAttribute("lightColor"), CultureInfo.InvariantCulture);

                obj_preset.shadowQuality = float.Parse(elementPreset.GetAttribute("shadowQuality"), CultureInfo.InvariantCulture);

                obj_preset.environmentIntensity = float.Parse(elementPreset.GetAttribute("environmentIntensity"), CultureInfo.InvariantCulture);

                // Optional attribute: when it is missing the value is 270, the same value
                // defaultObj carries.
                if (elementPreset.HasAttribute("shadowAngle"))
                {
                    obj_preset.shadowAngle = float.Parse(elementPreset.GetAttribute("shadowAngle"), CultureInfo.InvariantCulture);
                }
                else
                {
                    obj_preset.shadowAngle = 270;
                }

                if (elementPreset.HasAttribute("shadowDistance"))
                {
                    obj_preset.shadowDistance = float.Parse(elementPreset.GetAttribute("shadowDistance"), CultureInfo.InvariantCulture);
                }
                else
                {
                    obj_preset.shadowDistance = 0.5f;
                }
                if (elementPreset.HasAttribute("lightColorSaturationNew"))
                {
                    obj_preset.lightColorSaturationNew = float.Parse(elementPreset.GetAttribute("lightColorSaturationNew"), CultureInfo.InvariantCulture);
                }
                else
                {
                    obj_preset.lightColorSaturationNew = 0.5f;
                }

                obj_preset.DebugValues();

                // Dictionary.Add throws on a repeated preset name within one type, and the outer
                // Add does the same on a repeated type, leaving the lookup partly built.
                dic_preset.Add(obj_preset.name, obj_preset);
            }

            dic_preset_type.Add(typeName, dic_preset);

        }

        Debug.Log("GetLightPresetDictionary complete");
    }

    /// <summary>
    /// 从字典里通过类型typeName，名字presetName，获取对象Light_Preset_Object
    /// </summary>
    public Light_Preset_Object GetValueFromDictionary(string _typeName, string _presetName)
    {
        Dictionary<string, Light_Preset_Object> dic_preset;
        Light_Preset_Object obj_preset = new Light_Preset_Object();
        // Null keys would make TryGetValue throw, so they are logged and answered with defaultObj
        // instead.
        if (_typeName == null || _presetName == null)
        {
            Debug.LogError("_typeName = " + _typeName + "\n_presetName = " + _presetName);
            return defaultObj;
        }

        if (dic_preset_type.TryGetValue(_typeName, out dic_preset))
        {
            // Returns the cached instance itself, not a copy, so changing its fields changes what
            // later lookups return; the same holds for defaultObj.
            if (dic_preset.TryGetValue(_presetName, out obj_preset))
            {
                return obj_preset;
            }
            else
            {
                Debug.LogError("can not find obj_preset in dictionary type: " + _typeName + " presetName: " + _presetName);
                return defaultObj;
            }
        }
        else
        {
            Debug.Log("can not find dic_preset in dic_preset_type type: " + _typeName);
            return defaultObj;
        }
    }

    /// <summary>
    /// 根据type里的数据，重新赋值光线预设脚本 LightPresetCtr
    /// </summary>
    public void ResetLightPresetCtrValues(string _typeName)
    {
        Debug.Log("ResetLightPresetCtrValues....._typeName = " + _typeName);

        // GetComponentsInChildren without includeInactive skips inactive objects and includes this
        // GameObject; each controller's GameObject name is the preset name looked up in the given
        // type.
        LightPresetCtr[] presets = this.gameObject.GetComponentsInChildren<LightPresetCtr>();
        foreach (LightPresetCtr pr in presets)
        {
            Light_Preset_Object objPreset = GetValueFromDictionary(_typeName, pr.name);
            // GetValueFromDictionary falls back to defaultObj, so the else branch is reached only
            // while defaultObj is still unset, before Awake.
            if (objPreset != null)
            {
                // Every field is copied. For a type loaded from XML, the controller's direction,
                // saturation and brightness therefore become 0, while a missing preset gives
                // defaultObj's values, e.g. lightDirection_H 0.8.
                pr.lightDirection_H = objPreset.lightDirection_H;
                pr.lightDirection_V = objPreset.lightDirection_V;

                pr.lightColor = objPreset.lightColor;

                pr.lightColorSaturation = objPreset.lightColorSaturation;

                pr.lightIntensity = objPreset.lightIntensity;

                pr.modelBrightness = objPreset.modelBrightness;

                pr.shadowIntensity = objPreset.shadowIntensity;

                pr.shadowQuality = objPreset.shadowQuality;

                pr.environmentIntensity = objPreset.environmentIntensity;

                pr.shadowAngle = objPreset.shadowAngle;
                pr.shadowDistance = objPreset.shadowDistance;
                pr.lightColorSaturationNew = objPreset.lightColorSaturationNew;
            }
            else
            {
                Debug.LogError("can not get _typeName =" + _typeName + ", pr.name =" + pr.name);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {
    }

    /// <summary>
    /// Writes one element per active child controller, named after its GameObject, so each name
    /// must be a valid XML name or CreateElement throws; values use the invariant culture to keep a
    /// dot decimal.
    /// </summary>
    void MakeXML()
    {
        XmlDocument xmlDoc = new XmlDocument();

        XmlElement xmlLight_preset = xmlDoc.CreateElement("light_preset");

        LightPresetCtr[] presets = this.gameObject.GetComponentsInChildren<LightPresetCtr>();
        foreach (LightPresetCtr pr in presets)
        {
            XmlElement xmlPreset = xmlDoc.CreateElement(pr.name);
            xmlPreset.SetAttribute("lightDirection_H", pr.lightDirection_H.ToString(CultureInfo.InvariantCulture));
            xmlPreset.SetAttribute("lightDirection_V", pr.lightDirection_V.ToString(CultureInfo.InvariantCulture));
            xmlPreset.SetAttribute("shadowIntensity", pr.shadowIntensity.ToString(CultureInfo.InvariantCulture));
            xmlPreset.SetAttribute("lightColorSaturation", pr.lightColorSaturation.ToString(CultureInfo.InvariantCulture));
            xmlPreset.SetAttribute("lightIntensity", pr.lightIntensity.ToString(CultureInfo.InvariantCulture));
            xmlPreset.SetAttribute("modelBrightness", pr.modelBrightness.ToString(CultureInfo.InvariantCulture));
            xmlPreset.SetAttribute("lightColor", pr.lightColor.ToString(CultureInfo.InvariantCulture));
            xmlPreset.SetAttribute("shadowQuality", pr.shadowQuality.ToString(CultureInfo.InvariantCulture));
            xmlLight_preset.AppendChild(xmlPreset);
        }

        xmlDoc.AppendChild(xmlLight_preset);

        string path = Application.dataPath + "/preset.xml";
        createXml(path, ref xmlDoc);
    }


    /// <summary>
    /// 构建xml文件
    /// </summary>
    void createXml(string _path, ref XmlDocument _xmlDoc)
    {
        // An existing file is deleted first, then the recursive call finds no file and saves; a
        // failed delete throws rather than recursing again.
        if (!System.IO.File.Exists(_path))//构建出xml
        {
            _xmlDoc.Save(_path);
            Debug.Log("createXml OK!");
        }
        else
        {
            System.IO.File.Delete(_path);
            createXml(_path, ref _xmlDoc);
        }
    }
}
