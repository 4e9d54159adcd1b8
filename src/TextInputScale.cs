/*
 * Sizes and positions a label widget relative to a parent widget, and reruns the layout whenever
 * FixedUpdate sees the parent's width change. The per-instance ratios set the label's width,
 * height and offset, while the parent width sets the font size and the height ratio sets the line
 * limit. A separate static table of per-sprite ratios is read from the textset XML resource on the
 * first lookup and reused after that.
 */
using System.Xml;
using System.Globalization;
using System.Collections.Generic;
using UnityEngine;

public class TextInputScale : MonoBehaviour
{

    /// <summary>
    /// xml文件内容
    /// </summary>
    public static List<sTextSize> textList = null;

    /// <summary>
    /// 读取xml内容
    /// </summary>
    public static sTextSize GetTextSizeValue(string spritename)
    {
        // The table is loaded lazily on the first lookup, so the first call also parses the XML.
        if (textList == null)
        {
            GetXmlValue();
        }
        for (int i = 0; i < textList.Count; i++)
        {
            if (textList[i].spriteName.Equals(spritename))
            {
                return textList[i];
            }
        }
        // When no entry matches the name, a default struct comes back with a null spriteName and
        // all ratios at zero.
        return new sTextSize();
    }

    /// <summary>
    /// 初始化操作，在这里实现读取xml文件中的数据并把内容放到列表里面存起来
    /// </summary>
    private static void GetXmlValue()
    {
        // HasInitValue makes the parse run once per session even if textList is later reassigned.
        if (!HasInitValue)
        {
            //读取xml内容
            textList = new List<sTextSize>(8);   //初始化
            TextAsset binAsset = Resources.Load("textset") as TextAsset;
            if (binAsset == null)
            {
                Debug.LogError("no preset.xml in Resources folder");
            }

            Debug.Log("!-------------------------!");
            Debug.Log(binAsset);

            XmlDocument xdoc = new XmlDocument();
            xdoc.LoadXml(binAsset.text);

            // Expects a root element named textset whose children each carry the five attributes
            // read below.
            XmlNodeList xnl = xdoc.SelectSingleNode("textset").ChildNodes;

            foreach (XmlElement xe in xnl)
            {
                string name = xe.GetAttribute("spriteName");
                string ratiow = xe.GetAttribute("widthRatio");
                string ratioh = xe.GetAttribute("heightRatio");
                string xbias = xe.GetAttribute("posXbias");
                string ybias = xe.GetAttribute("posYbias");

                //construct item
                sTextSize newItem = new sTextSize();
                newItem.spriteName = name;
                // Parsing with the invariant culture keeps "0.5" reading as one half even on
                // devices whose locale uses a decimal comma.
                newItem.widthRatio = float.Parse(ratiow, CultureInfo.InvariantCulture);
                newItem.heightRatio = float.Parse(ratioh, CultureInfo.InvariantCulture);
                newItem.posXbias = float.Parse(xbias, CultureInfo.InvariantCulture);
                newItem.posYbias = float.Parse(ybias, CultureInfo.InvariantCulture);

                Debug.Log("newItem.spriteName = " + newItem.spriteName +
                    "\nnewItem.widthRatio = " + newItem.widthRatio +
                    "\nnewItem.heightRatio = " + newItem.heightRatio +
                    "\nnewItem.posXbias = " + newItem.posXbias +
                    "\nnewItem.posYbias = " + newItem.posYbias + "\n");
                //Put data to list
                textList.Add(newItem);
            }
            HasInitValue = true;
        }
    }

    public struct sTextSize
    {
        public string spriteName;
        public float widthRatio, heightRatio;//w/h
        public float posXbias, posYbias;
    }

    private static bool HasInitValue = false;
    /// <summary>
    /// Starting at 200 makes the first FixedUpdate call ResetSize unless the parent is already
    /// exactly 200 wide; only width changes trigger a relayout, height changes alone do not.
    /// </summary>
    private float oldParentWidgetWidth = 200;

    public UIWidget parentWidget;

    public float widthRatio = 0.8f;
    public float heightRatio = 0.5f;
    public float posXbias = 0;
    public float posYbias = 0.1f;

    void FixedUpdate()
    {
        if (parentWidget.width != oldParentWidgetWidth)
        {
            ResetSize();
            oldParentWidgetWidth = parentWidget.width;
        }
    }

    public void ResetSize()
    {
        UIWidget w = GetComponent<UIWidget>();
        // For a 300x100 parent with ratios 0.8 and 0.5 and offsets 0 and 0.1, the label becomes
        // 240x50 and sits at local (0, 10).
        w.width = Mathf.FloorToInt(parentWidget.width * widthRatio);
        w.height = Mathf.FloorToInt(parentWidget.height * heightRatio);
        transform.localPosition = new Vector3(posXbias * parentWidget.width, posYbias * parentWidget.height, 0);
        // A height ratio below 0.3 limits the label to one line; otherwise it allows three.
        if (heightRatio < 0.3f)
        {
            gameObject.GetComponent<UILabel>().maxLineCount = 1;        //视频滤镜名称特殊MaxLineCount设置
        }
        else
        {
            gameObject.GetComponent<UILabel>().maxLineCount = 3;
        }

        // Parents narrower than 130 get a fixed size of 13. Wider ones use a tenth of the width
        // rounded up, so 135 gives 14 and 300 gives 30.
        if (parentWidget.width < 130)
        {
            gameObject.GetComponent<UILabel>().fontSize = 13;
		}else
        {
            gameObject.GetComponent<UILabel>().fontSize = Mathf.CeilToInt(parentWidget.width * 0.1f);
        }

    }
}
