/*
 * Sets up a character from an XML description and keeps every live character in a shared static
 * list whose order decides each character's rendering layer. Init(string) parses the XML into a
 * CharacterDetail and head-look segment values, builds the neck and spine bending segments from
 * them, and then runs Init(), which adds the three animation controllers, shadow, screen
 * placement, collider and rigidbody. Add, remove, move-to-top and move-to-bottom all reorder the
 * list and rewrite layers from a fixed table of five names. Control passes to the newest
 * initialised character, or to the last one left in the list after a removal, and a
 * CCharacterController is told by SendMessage.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;
using System.Globalization;

public class CCharacter : MonoBehaviour
{
    /// <summary>
    /// Set to the character that most recently ran Init(), and after a removal to the last entry
    /// left in AllCharacterList.
    /// </summary>
    public static CCharacter CurrentControlled;

    /// <summary>
    /// List order is layer order: the entry at index i gets characterLayers[i]. There are only five
    /// layer names, so the list can hold at most five characters while layers are assigned by
    /// index.
    /// </summary>
    public static List<CCharacter> AllCharacterList = new List<CCharacter>();
    /// <summary>
    /// Set to Time.time in Init() and only printed by ShowCharacters.
    /// </summary>
    public float makeTime = 0;

    /// <summary>
    /// Raw XML given to Init(string), kept as passed.
    /// </summary>
    public string detailXml = string.Empty;

    /// <summary><para>pose  animation controller</para></summary>
    private AnimationController_Base anim_pose;
    /// <summary><para>face  animation controller</para></summary>
    private AnimationController_Base anim_face;
    /// <summary><para>special  animation controller</para></summary>
    private AnimationController_Base anim_special;
    /// <summary><para>current pose  animation name</para></summary>
    public string CurrentAnimation_pose = string.Empty;
    public string CurrentAnimation_face = string.Empty;
    public string CurrentAnimation_special = string.Empty;


    /// <summary> auto make in screen </summary>
    public MakeInScreen makeInScreen;

    /// <summary><para>4fang effects list</para></summary>
    public List<ActiveEffect> activeEffects;
    /// <summary>
    /// Set once InitActiveEffects has built activeEffects; both effect methods check it before
    /// using the list.
    /// </summary>
    private bool HasInitActiveEffects;

    /// <summary>
    /// Layer names by list position. They must exist in the project's layer settings, because
    /// LayerMask.NameToLayer returns -1 for an unknown name.
    /// </summary>
    static List<string> characterLayers = new List<string>() { "character1", "character2", "character3", "character4", "character5" };

    /// <summary><para>character detail xml</para></summary>
    private CharacterDetail characterDetail = new CharacterDetail();
    /// <summary>
    /// 获取角色详情
    /// </summary>
    public CharacterDetail GetCharacterDetail { get { return characterDetail; } }

    /// <summary>
    /// Adds the character only once, then gives it the layer for its position. A character already
    /// in the list keeps its index and gets the same layer again.
    /// </summary>
    public static void AddCharacter(CCharacter _character)
    {
        if (AllCharacterList == null)
        {
            AllCharacterList = new List<CCharacter>();
        }
        if (!AllCharacterList.Contains(_character))
            AllCharacterList.Add(_character);

        Debug.Log(_character.name + " was added");

        HandleLayer_Add(_character);
    }
    /// <summary>
    /// The index is read before removal because HandleLayer_Remove relayers from that slot. For
    /// example, removing index 1 of [A,B,C] moves C to index 1, and C gets "character2". Null or
    /// unknown characters are ignored.
    /// </summary>
    public static void RemoveCharacter(CCharacter _character)
    {
        if (AllCharacterList != null && _character != null && AllCharacterList.Contains(_character))
        {
            int index = AllCharacterList.IndexOf(_character);

            AllCharacterList.Remove(_character);

            HandleLayer_Remove(index);
            
            if (AllCharacterList.Count > 0)
            {
                // The last entry is the topmost one, because HandleLayer_SetTop moves characters
                // to the end.
                CurrentControlled = AllCharacterList[AllCharacterList.Count - 1];
                // The scene lookup confirms a controller exists before
                // CCharacterController.GetInstance is used to receive the message.
                CCharacterController cc = (CCharacterController)FindObjectOfType(typeof(CCharacterController));
                if (cc)
                {
                    CCharacterController.GetInstance.gameObject.SendMessage("GetCurrentControlledCharacterChanged");
                }
            }
            else
            {
                CCharacterController cc = (CCharacterController)FindObjectOfType(typeof(CCharacterController));
                if (cc)
                {
                    CCharacterController.GetInstance.gameObject.SendMessage("AllCharacterDeleted");
                }
            }
            Debug.Log(_character.name + " was removed");
        }
        else
        {
            return;
        }
    }
    public static void ShowCharacters()
    {
        foreach (CCharacter character in AllCharacterList)
        {
            Debug.Log(character.name + "--" + character.makeTime);
        }
    }

    public string characterLayerName = string.Empty;
    /// <summary>
    /// GetComponentsInChildren includes the root's own Transform, so the root and every descendant
    /// get the layer. The name is also stored in characterLayerName.
    /// </summary>
    private static void SetCharacterLayer(CCharacter _character, string _layerName)
    {
        Transform[] ct = _character.GetComponentsInChildren<Transform>();
        foreach (Transform t in ct)
        {
            int layer = LayerMask.NameToLayer(_layerName);
            t.gameObject.layer = layer;
        }
        _character.characterLayerName = _layerName;
    }

    /// <summary>
    /// Called after the character is in the list, so IndexOf finds its slot. A character not in the
    /// list gets no layer.
    /// </summary>
    public static void HandleLayer_Add(CCharacter _character)
    {
        int index = AllCharacterList.IndexOf(_character);
        if (index >= 0)
        {
            SetCharacterLayer(_character, characterLayers[index]);
        }
    }
    /// <summary>
    /// _lastIndex is the slot the removed character held. Entries before it keep their layers, and
    /// every later entry has moved down one and is relayered.
    /// </summary>
    public static void HandleLayer_Remove(int _lastIndex)
    {
        if (_lastIndex >= 0)
        {
            for (int i = _lastIndex; i < AllCharacterList.Count; i++)
            {
                SetCharacterLayer(AllCharacterList[i], characterLayers[i]);
            }
        }
    }
    /// <summary>
    /// Appending first leaves the original entry at index, so RemoveAt(index) removes it. For
    /// example, [A,B,C] with A moved to top becomes [A,B,C,A] and then [B,C,A]. Every entry from
    /// index on has shifted, so all of them are relayered.
    /// </summary>
    public static void HandleLayer_SetTop(CCharacter _character)
    {
        int index = AllCharacterList.IndexOf(_character);
        if (index >= 0)
        {
            AllCharacterList.Add(_character);
            AllCharacterList.RemoveAt(index);

            for (int i = index; i < AllCharacterList.Count; i++)
            {
                SetCharacterLayer(AllCharacterList[i], characterLayers[i]);
            }
        }
    }
    /// <summary>
    /// Inserting at 0 pushes the original entry to index+1, which is then removed. For example,
    /// [A,B,C] with C moved to bottom becomes [C,A,B,C] and then [C,A,B]. Every position may have
    /// changed, so the whole list is relayered.
    /// </summary>
    public static void HandleLayer_SetBottom(CCharacter _character)
    {
        int index = AllCharacterList.IndexOf(_character);
        if (index >= 0)
        {
            AllCharacterList.Insert(0, _character);
            AllCharacterList.RemoveAt(index + 1);

            for (int i = 0; i < AllCharacterList.Count; i++)
            {
                SetCharacterLayer(AllCharacterList[i], characterLayers[i]);
            }
        }
    }

    /// <summary>
    /// Removes existing animation controllers and any MakeInScreen, and clears the fields, so
    /// Init() always adds fresh components instead of reusing stale ones.
    /// </summary>
    private void CheckComponents()
    {
        AnimationController_Base[] aps = gameObject.GetComponents<AnimationController_Base>();
        foreach (AnimationController_Base ap in aps)
        {
            Destroy(ap);
        }
        anim_pose = anim_face = anim_special = null;
        MakeInScreen m = gameObject.GetComponent<MakeInScreen>();
        if (m != null)
        {
            Destroy(m);
            m = null;
            makeInScreen = null;
        }
    }
    /// <summary>
    /// Order matters here: AddCharacter assigns the layer before the shadow's UpdateThisLayer runs.
    /// The character is placed on screen before it becomes CurrentControlled, and the controller is
    /// then messaged. Unlike RemoveCharacter, this always messages
    /// CCharacterController.GetInstance, so a controller must exist.
    /// </summary>
    public void Init()
    {
        CheckComponents();

        makeTime = Time.time;
        AddCharacter(this);

        // The shadow prefab is loaded from Resources only the first time, and the instance is kept
        // in shadowObj for later Init() calls.
        if (shadowObj == null)
        {
            UnityEngine.Object o = Resources.Load("prefabs/_ShadowController");
            if (o)
            {
                shadowObj = Instantiate(o) as GameObject;
                // Parented with an identity local transform, so the shadow sits exactly on the
                // character's origin.
                shadowObj.transform.parent = transform;
                shadowObj.transform.localPosition = Vector3.zero;
                shadowObj.transform.localRotation = Quaternion.identity;
                shadowObj.transform.localScale = Vector3.one;
                Debug.Log("load _shadowController complete");
            }
            else
            {
                Debug.LogError("no _shadowController object");
            }
        }
        shadowObj.GetComponent<ShadowController>().UpdateThisLayer();

        if (anim_pose == null)
        {
            anim_pose = gameObject.AddComponent<AnimationController_Base>();
        }
        if (anim_face == null)
        {
            anim_face = gameObject.AddComponent<AnimationController_Base>();
        }
        if (anim_special == null)
        {
            anim_special = gameObject.AddComponent<AnimationController_Base>();
        }
        anim_pose.Init("pose");
        anim_face.Init("face");
        anim_special.Init("special");
        // Each controller's IsShowBottom is set to false after its Init.
        anim_face.IsShowBottom = false;
        anim_pose.IsShowBottom = false;
        anim_special.IsShowBottom = false;

        if (makeInScreen == null)
            makeInScreen = gameObject.AddComponent<MakeInScreen>();

        // Centres the pose first, so GetTargetPosCenter returns the centred target. Placement is
        // then enabled without facing the camera.
        makeInScreen.MakeCenterPose();
        transform.position = makeInScreen.GetTargetPosCenter();
        SetMakeInScreen(true, false);

        // A CapsuleCollider and a Rigidbody are added only when missing. Gravity is turned off on
        // the new Rigidbody so the character stays where it was placed.
        if (gameObject.GetComponent<Collider>() == null)
        {
            gameObject.AddComponent<CapsuleCollider>();
        }
        if (gameObject.GetComponent<Rigidbody>() == null)
        {
            Rigidbody rb = gameObject.AddComponent<Rigidbody>();
            rb.useGravity = false;
        }


        CurrentControlled = this;
        CCharacterController.GetInstance.gameObject.SendMessage("GetCurrentControlledCharacterChanged");
    }
    /// <summary>
    /// Repeats the same centring steps as Init(), adding MakeInScreen if it has been destroyed.
    /// </summary>
    public void ResetPosition()
    {
        if (makeInScreen == null)
            makeInScreen = gameObject.AddComponent<MakeInScreen>();

        makeInScreen.MakeCenterPose();
        transform.position = makeInScreen.GetTargetPosCenter();
        SetMakeInScreen(true, false);
    }

    /// <summary>
    /// GetDetail must run first: it fills characterDetail and segList, which the object name and
    /// InitCharacterLookFunction read. For example, serie_id "s1", character_id "c2" at Time.time
    /// 3.5 gives the name "s1_c2_3.5".
    /// </summary>
    public void Init(string _detailXml)
    {
        detailXml = _detailXml;

        GetDetail(_detailXml);

        gameObject.name = GetCharacterDetail.serie_id + "_" + GetCharacterDetail.character_id + "_" + Time.time;

        InitCharacterLookFunction();
        Init();
    }

    /// <summary>
    /// Runs once. It gives each child Renderer an ActiveEffect, reusing one that is already there
    /// and skipping renderers named "realTimeShadow". Renderers added later are not included.
    /// </summary>
    private void InitActiveEffects()
    {
        if (!HasInitActiveEffects)
        {
            activeEffects = new List<ActiveEffect>();
            Renderer[] rs = gameObject.GetComponentsInChildren<Renderer>();
            foreach (Renderer r in rs)
            {
                if (r.name.Equals("realTimeShadow")) continue;
                ActiveEffect a = r.GetComponent<ActiveEffect>();
                if (a == null)
                {
                    a = r.gameObject.AddComponent<ActiveEffect>();
                }
                activeEffects.Add(a);
            }
            HasInitActiveEffects = true;
        }
    }

    /// <summary>
    /// Removing on destroy relayers the remaining characters and hands control to another one.
    /// </summary>
    void OnDestroy()
    {
        RemoveCharacter(this);
        Debug.Log("removed!" + base.name);
    }
    /// <summary>
    /// Enables or disables screen placement, sets whether it keeps facing the camera, and
    /// re-centres the pose.
    /// </summary>
    public void SetMakeInScreen(bool _isOpen, bool _isLookingCamera)
    {
        if (makeInScreen)
        {
            makeInScreen.enabled = _isOpen;
            makeInScreen._IsAlwaysLookForward = _isLookingCamera;
            makeInScreen.MakeCenterPose();
        }
    }

    public void AdjustBoundary(bool isLimited)
    {
    }

    /// <summary>
    /// 状态切换表情  传入状态的编号
    /// </summary>
    /// <param name="_index"></param>
    public void ChangeFaceAnimation(int _index)
    {
        // The index overloads do not update the CurrentAnimation_* names.
        anim_face.ChangePose(_index);
    }
    /// <summary>
    /// 状态切换姿势
    /// </summary>
    /// <param name="_index"></param>
    public void ChangeBodyAnimation(int _index)
    {
        anim_pose.ChangePose(_index);
    }
    public void ChangeSpecialAnimation(int _index)
    {
        anim_special.ChangePose(_index);
    }

    /// <summary>
    /// 状态切换表情 传入状态名
    /// </summary>
    /// <param name="_stateName"></param>
    public void ChangeFaceAnimation(string _stateName)
    {
        // The requested name is recorded even when the change fails, so CurrentAnimation_face
        // always holds the last request.
        bool success = anim_face.ChangePose(_stateName);
        if (success)
        {
            CurrentAnimation_face = _stateName;
        }
        else
        {
            CurrentAnimation_face = _stateName;
            Debug.LogError("change  animation face failed");
            return;
        }
    }
    /// <summary>
    /// 状态切换姿势
    /// </summary>
    /// <param name="_stateName"></param>
    public void ChangeBodyAnimation(string _stateName)
    {
        bool success = anim_pose.ChangePose(_stateName);
        if (success)
        {
            CurrentAnimation_pose = _stateName;
        }
        else
        {
            CurrentAnimation_pose = _stateName;
            Debug.LogError("change  animation pose failed");
        }


        // After a pose change, the clip's look_camera_effect is parsed with the invariant culture
        // and becomes the head-look effect. GetDetail defaults it to "1", and
        // ChangeLookCameraEffect does nothing without a HeadLookController.
        CAnimations anmInfo = characterDetail.GetAnimationInfo(_stateName);
        if (anmInfo != null)
        {
            float f = float.Parse(anmInfo.look_camera_effect, CultureInfo.InvariantCulture);
            ChangeLookCameraEffect(f);
        }
    }
    public void ChangeSpecialAnimation(string _stateName)
    {
        bool success = anim_special.ChangePose(_stateName);
        if (success)
        {
            CurrentAnimation_special = _stateName;
        }
        else
        {
            CurrentAnimation_special = _stateName;
            Debug.LogError("change  animation special failed");
            return;
        }
    }

    void Start()
    {
    }
    /// <summary>
    /// Builds the effect list on first use, then shows every collected effect.
    /// </summary>
    public void ActivateEffect()
    {
        if (!HasInitActiveEffects)
        {
            InitActiveEffects();
        }

        for (int i = 0; i < activeEffects.Count; i++)
        {
            activeEffects[i].ShowEffect();
        }
    }

    /// <summary>
    /// Builds the effect list on first use, then calls DeleteEffect on every collected effect.
    /// </summary>
    public void DeacteiveEffect()
    {
        if (!HasInitActiveEffects)
        {
            InitActiveEffects();
        }

        for (int i = 0; i < activeEffects.Count; i++)
        {
            activeEffects[i].DeleteEffect();
        }
    }

    /// <summary>
    /// 获取XML中的数据
    /// </summary>
    /// <param name="xml"></param>
    public void GetDetail(string xml)
    {
        // Replaces the previous detail. The root element must be character_info, whose version,
        // character_id and serie_id are read as attributes. XmlElement.GetAttribute returns an
        // empty string for a missing attribute.
        characterDetail = new CharacterDetail();

        XmlDocument xd = new XmlDocument();
        xd.LoadXml(xml);

        XmlNodeList nodeList = xd.SelectSingleNode("character_info").SelectNodes("*");
        
        XmlElement xe1 = xd.DocumentElement;
        characterDetail.version = xe1.GetAttribute("version");
        characterDetail.character_id = xe1.GetAttribute("character_id");
        characterDetail.serie_id = xe1.GetAttribute("serie_id");
        // Only child elements are listed, so comments between them are skipped.
        foreach (XmlElement xe2 in nodeList)//用foreach语句来遍历
        {
            if (xe2.Name.Equals("animations"))
            {
                XmlNodeList nodes = xe2.SelectNodes("*");
                foreach (XmlElement xe3 in nodes)
                {
                    CAnimations anm = new CAnimations();
                    anm.clip_name = xe3.GetAttribute("animation_clip_name");
                    anm.animation_type = xe3.GetAttribute("animation_type");
                    anm.animation_name_cn = xe3.GetAttribute("animation_name_cn");
                    anm.animation_name_zh = xe3.GetAttribute("animation_name_zh");
                    anm.animation_name_en = xe3.GetAttribute("animation_name_en");
                    anm.animation_name_jp = xe3.GetAttribute("animation_name_jp");
                    anm.animation_image_url = xe3.GetAttribute("animation_image_url");
                    if (xe3.HasAttribute("animation_audio_url"))
                    {
                        anm.animation_audio_url = xe3.GetAttribute("animation_audio_url");
                    }
                    else
                    {
                        anm.animation_audio_url = string.Empty;
                    }
                    // first_frame and last_frame are required. int.Parse throws on the empty
                    // string returned for a missing attribute.
                    anm.first_frame = int.Parse(xe3.GetAttribute("first_frame"));
                    anm.last_frame = int.Parse(xe3.GetAttribute("last_frame"));
                    anm.animation_play_type = xe3.GetAttribute("animation_play_type");

                    // Defaulting to "1" ensures ChangeBodyAnimation always has a number to parse.
                    if (xe3.HasAttribute("look_camera_effect"))
                    {
                        anm.look_camera_effect = xe3.GetAttribute("look_camera_effect");
                    }
                    else
                    {
                        anm.look_camera_effect = "1";
                    }
                    
                    characterDetail.animtionList.Add(anm);
                }
            }
            else if (xe2.Name.Equals("head_look_segments"))
            {
                // Cleared so that parsing again does not append. Child order matters: the first
                // entry configures the neck-to-head segment and the second the spine segment.
                segList.Clear();
                XmlNodeList nodes = xe2.SelectNodes("*");
                foreach (XmlElement xe3 in nodes)
                {
                    s_segmentValue st = new s_segmentValue();
                    // A missing attribute leaves the struct default 0, except effect, which
                    // defaults to 1.
                    if (xe3.HasAttribute("thresholdAngleDifference"))
                    {
                        st.thresholdAngleDifference = float.Parse(xe3.GetAttribute("thresholdAngleDifference"), CultureInfo.InvariantCulture);
                    }
                    if (xe3.HasAttribute("bendingMultiplier"))
                    {
                        st.bendingMultiplier = float.Parse(xe3.GetAttribute("bendingMultiplier"), CultureInfo.InvariantCulture);
                    }
                    if (xe3.HasAttribute("maxAngleDifference"))
                    {
                        st.maxAngleDifference = float.Parse(xe3.GetAttribute("maxAngleDifference"), CultureInfo.InvariantCulture);
                    }
                    if (xe3.HasAttribute("maxBendingAngle"))
                    {
                        st.maxBendingAngle = float.Parse(xe3.GetAttribute("maxBendingAngle"), CultureInfo.InvariantCulture);
                    }
                    if (xe3.HasAttribute("responsiveness"))
                    {
                        st.responsiveness = float.Parse(xe3.GetAttribute("responsiveness"), CultureInfo.InvariantCulture);
                    }
                    if (xe3.HasAttribute("effect"))
                    {
                        st.effect = float.Parse(xe3.GetAttribute("effect"), CultureInfo.InvariantCulture);
                    }
                    else
                    {
                        st.effect = 1;
                    }
                    
                    segList.Add(st);
                }
            }
            else if (xe2.Name.Equals("ColorIntensityStrength"))
            {
                // Without a value attribute, ColorIntensityStrength keeps its current value, which
                // starts at 3.
                if (xe2.HasAttribute("value"))
                {
                    ColorIntensityStrength = float.Parse(xe2.GetAttribute("value"), CultureInfo.InvariantCulture);
                }
            }
        }
    }

    public void ShowDetail()
    {
        ShowDetail(ref characterDetail);
    }
    /// <summary>
    /// Logs the header fields and one line per parsed animation. A null detail only logs an error.
    /// </summary>
    private void ShowDetail(ref CharacterDetail ch)
    {
        if (ch == null)
        {
            Debug.LogError("CharacterDetail is null  ");
            return;
        }
        Debug.Log("version: " + ch.version + ";  character_id: " + ch.character_id + ";  serie_id: " + ch.serie_id + ";  serie_id: " + ch.serie_id + ";  ");
        int length = ch.animtionList.Count;
        for (int i = 0; i < length; i++)
        {
            Debug.Log("-----------animtion---------------" + (i + 1));
            Debug.Log("animation_clip_name: " + ch.animtionList[i].clip_name + "; animation_type: " + ch.animtionList[i].animation_type +
                "; animation_name_cn: " + ch.animtionList[i].animation_name_cn + "; animation_name_zh: " + ch.animtionList[i].animation_name_zh +
                "; animation_name_en: " + ch.animtionList[i].animation_name_en + "; animation_name_jp: " + ch.animtionList[i].animation_name_jp +
                "; animation_image_url: " + ch.animtionList[i].animation_image_url + "; first_frame: " + ch.animtionList[i].first_frame +
                "; last_frame: " + ch.animtionList[i].last_frame + "; animation_play_type: " + ch.animtionList[i].animation_play_type + "; ");
        }
    }

    #region look at camera

    /// <summary>
    /// Look states 0, 1 and 2, cycled in that order by ChangeLookState.
    /// </summary>
    public const short lookState_look = 0;
    public const short lookState_hold = 1;
    public const short lookState_close = 2;

    


    /// <summary>
    /// Values from one head_look_segments child, copied into a BendingSegment.
    /// </summary>
    private struct s_segmentValue
    {
        public float thresholdAngleDifference;
        public float bendingMultiplier;
        public float maxAngleDifference;
        public float maxBendingAngle;
        public float responsiveness;
        public float effect;
    }
    private List<s_segmentValue> segList = new List<s_segmentValue>();
    public float ColorIntensityStrength = 3;


    private HeadLookController hlc;
    

    /// <summary>
    /// Starts in the look state, matching isLookCamera = true.
    /// </summary>
    public short lookState_current = lookState_look;
    /// <summary>
    /// While true, Update keeps the look target on the main camera.
    /// </summary>
    public bool isLookCamera = true;

    public Texture snapImage;


    public GameObject shadowObj;

    /// <summary>
    /// Child object placed at the camera; its position becomes the HeadLookController target each
    /// frame.
    /// </summary>
    private Transform lookTargetTrans;
    private BodyPartIdentify spine1;
    private BodyPartIdentify spine2;
    private BodyPartIdentify neck;
    private BodyPartIdentify head;

    public bool hasLookCameraFunction = false;

    /// <summary>
    /// When several parts share a kind, the last one found wins. A neck and a head are required:
    /// without them hlc is cleared and the method returns before the spine segment or look target
    /// is made. Segment 0 uses segList[0] or built-in defaults, and the spine segment is appended
    /// second.
    /// </summary>
    private void InitCharacterLookFunction()
    {
        BodyPartIdentify[] bpds = gameObject.GetComponentsInChildren<BodyPartIdentify>();
        if (bpds != null && bpds.Length > 0)
        {
            for (int i = 0; i < bpds.Length; i++)
            {
                if (bpds[i].bodyPart == BodyPartIdentify.Struct_BodyPart.spine1)
                {
                    spine1 = bpds[i];
                }
                else if (bpds[i].bodyPart == BodyPartIdentify.Struct_BodyPart.spine2)
                {
                    spine2 = bpds[i];
                }
                else if (bpds[i].bodyPart == BodyPartIdentify.Struct_BodyPart.neck)
                {
                    neck = bpds[i];
                }
                else if (bpds[i].bodyPart == BodyPartIdentify.Struct_BodyPart.head)
                {
                    head = bpds[i];
                }
            }

            
            if (neck != null && head != null)
            {
                hlc = gameObject.GetComponent<HeadLookController>();

                if (hlc == null)
                {
                    hlc = gameObject.AddComponent<HeadLookController>();
                }
                // Clearing here keeps repeated calls from stacking segments on an existing
                // controller.
                hlc.segments.Clear();

                hasLookCameraFunction = true;
                BendingSegment segment = new BendingSegment();
                segment.firstTransform = neck.transform;
                segment.lastTransform = head.transform;
                if (segList.Count > 0)
                {
                    segment.thresholdAngleDifference = segList[0].thresholdAngleDifference;
                    segment.bendingMultiplier = segList[0].bendingMultiplier;
                    segment.maxAngleDifference = segList[0].maxAngleDifference;
                    segment.maxBendingAngle = segList[0].maxBendingAngle;
                    segment.responsiveness = segList[0].responsiveness;
                    // effect is set only from XML. With no segment data, the controller keeps its
                    // own effect value.
                    hlc.effect = segList[0].effect;
                }
                else
                {
                    segment.thresholdAngleDifference = 0;
                    segment.bendingMultiplier = 0.7f;
                    segment.maxAngleDifference = 15;
                    segment.maxBendingAngle = 80;
                    segment.responsiveness = 4f;
                }
                hlc.segments.Add(segment);
            }
            else
            {
                hlc = null;
                hasLookCameraFunction = false;
                return;
            }

            if (spine1 != null && spine2 != null)
            {
                // Fetches the same component that the neck step just ensured exists, so the spine
                // segment is added after the neck segment.
                hlc = gameObject.GetComponent<HeadLookController>();
                if (hlc != null)
                {
                    BendingSegment segment = new BendingSegment();
                    segment.firstTransform = spine1.transform;
                    segment.lastTransform = spine2.transform;
                    if (segList.Count > 1)
                    {
                        segment.thresholdAngleDifference = segList[1].thresholdAngleDifference;
                        segment.bendingMultiplier = segList[1].bendingMultiplier;
                        segment.maxAngleDifference = segList[1].maxAngleDifference;
                        segment.maxBendingAngle = segList[1].maxBendingAngle;
                        segment.responsiveness = segList[1].responsiveness;
                    }
                    else
                    {
                        segment.thresholdAngleDifference = 30;
                        segment.bendingMultiplier = 0.6f;
                        segment.maxAngleDifference = 90;
                        segment.maxBendingAngle = 40;
                        segment.responsiveness = 2.5f;
                    }
                    hlc.segments.Add(segment);
                }
            }
            if (lookTargetTrans == null)
            {
                // Created once under the character at the main camera's position.
                lookTargetTrans = new GameObject("lookTargetTrans").transform;
                lookTargetTrans.parent = transform;
                lookTargetTrans.position = Camera.main.transform.position;
            }
        }
    }

    private void ChangeLookCameraEffect(float _effect)
    {
        if (hlc != null)
        {
            hlc.effect = _effect;
        }
    }
    /// <summary>
    /// In the look state the target follows the camera each frame. In the hold and close states it
    /// stays where it was, but its position is still copied to hlc.target.
    /// </summary>
    private void Update()
    {
        if (isLookCamera)
        {
            if (hlc != null && lookTargetTrans != null)
            {
                if (head != null)
                {
                    lookTargetTrans.position = Camera.main.transform.position;
                }
                else
                {
                    lookTargetTrans.position = Camera.main.transform.position;
                }
            }
        }

        if (hlc != null && lookTargetTrans != null)
        {
            hlc.target = lookTargetTrans.position;
        }
    }

    /// <summary>
    /// Ignored without a HeadLookController or when the state is unchanged. Look re-targets the
    /// camera, hold freezes the target, and close sets isLookToOrigin.
    /// </summary>
    public void LookAtCameraSwitch(short _lookState)
    {
        if (hlc == null)
        {
            return;
        }
        if (lookState_current == _lookState)
        {
            return;
        }
        lookState_current = _lookState;
        Debug.Log("LookAtCameraSwitch,  _lookState = " + _lookState);
        switch (_lookState)
        {
            case lookState_look:
                 hlc.isLookToOrigin = false;
                if (lookTargetTrans != null && head != null)
                {
                    lookTargetTrans.position = Camera.main.transform.position;
                }
                isLookCamera = true;
                break;
            case lookState_hold:
                hlc.isLookToOrigin = false;
                isLookCamera = false;
                break;
            case lookState_close:
                hlc.isLookToOrigin = true;
                isLookCamera = false;
                break;
        }
    }

    /// <summary>
    /// Cycles 0→1→2→0; for example, from 2, t = 3 and 3 % 3 = 0. The value is returned even when
    /// LookAtCameraSwitch returns early without a controller, in which case lookState_current does
    /// not change.
    /// </summary>
    public short ChangeLookState()
    {
        int t = lookState_current + 1;
        short r = (short)(t % 3);
        

        LookAtCameraSwitch(r);
        return r;
    }
    #endregion
}

/// <summary>
/// Parsed character header plus its animation entries, filled by CCharacter.GetDetail.
/// </summary>
public class CharacterDetail
{
    public string version;
    public string character_id;
    public string serie_id;
    public List<CAnimations> animtionList;
	public CharacterDetail()
    {
        animtionList = new List<CAnimations>();
    }

    /// <summary>
    /// Returns the first entry whose clip_name equals the argument exactly, or null when there is
    /// no match or the list is empty.
    /// </summary>
    public CAnimations GetAnimationInfo(string _animation_clip_name)
    {
        if (animtionList == null || animtionList.Count == 0)
        {
            return null;
        }

        for (int i = 0; i < animtionList.Count; i++)
        {
            if (animtionList[i].clip_name.Equals(_animation_clip_name))
            {
                return animtionList[i];
            }
        }
        return null;
    }
}

/// <summary>
/// One animation entry from the XML. look_camera_effect stays a string until ChangeBodyAnimation
/// parses it.
/// </summary>
public class CAnimations
{
    public string clip_name;
    public string animation_type;
    public string animation_name_cn;
    public string animation_name_zh;
    public string animation_name_en;
    public string animation_name_jp;
    public string animation_image_url;
    public string animation_audio_url;
    public int first_frame;
    public int last_frame;
    public string animation_play_type;
    public string look_camera_effect;
    
}
