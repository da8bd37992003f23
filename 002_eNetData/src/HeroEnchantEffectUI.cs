/*
 * Plays the hero enchant result popup. Open(old, new) keeps both hero slots and opens the dialog
 * only if both are filled; OnOpen then instantiates two hidden effects, hides the info panel and
 * starts RunFX. RunFX shows the first effect and, after 0.4 s, builds the new hero's model. It
 * then waits for the model's animator to go from the attack state back to idle before showing the
 * second effect and the info panel. OnRefreshUI lists the new slot's gains over the old one, and
 * EnchantModelAni, stepped from OnUpdate, slides, turns and shrinks the model root into place.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

public class HeroEnchantEffectUI : wUIDialog
{
    /// <summary>
    /// Tween over 0.2 s of real time: Play stores the target's current scale and start time, and
    /// each Update sets position, rotation and scale from the elapsed fraction.
    /// </summary>
    private class EnchantModelAni
    {
        GameObject _model;
        float _startTime;
        float _endTime;
        bool _play;
        bool _done;
        Vector3 _scale = Vector3.one;

        public EnchantModelAni()
        {
        }

        public void Clear()
        {
            _model = null;
            _scale = Vector3.one;
            _startTime = 0f;
            _endTime = 0f;
            _play = false;
            _done = false;
        }

        public void Play(GameObject model)
        {
            if (model == null)
                return;
            _model = model;

            _scale = model.transform.localScale;
            // Real time since startup is used, so the tween speed does not depend on
            // Time.timeScale.
            _startTime = Time.realtimeSinceStartup;
            _endTime = _startTime + 0.2f;
            _play = true;
            _done = false;
        }

        public void Update()
        {
            if (null == _model || false == _play || _done)
            {
                return;
            }
            float now = Time.realtimeSinceStartup;
            float st = _endTime - _startTime;
            // At the end the stored scale is restored and the tween marked done. This last call
            // still runs the code below with ratio clamped to 1, leaving x at 0, Y rotation at
            // -225 and scale at the stored value.
            if (now >= _endTime || st <= 0)
            {
                if (null != _model)
                {
                    _model.transform.localScale = _scale;
                }

                _play = false;
                _done = true;
            }

            // Example: 0.1 s after Play, cur is 0.1 and ratio 0.5, so x becomes -250, Y rotation
            // -22.5 and each scale axis twice the stored one.
            float cur = Mathf.Clamp(now - _startTime, 0f, st);
            float ratio = Mathf.Clamp(cur / st, 0f, 1f);

            Vector3 pos = _model.transform.localPosition;
            pos.x = Mathf.Lerp(-500f, 0f, ratio);
            _model.transform.localPosition = pos;

            float rotY = Mathf.Lerp(180f, -225f, ratio);
            // Sets world rotation, so the parent's rotation does not add to it.
            _model.transform.rotation = Quaternion.Euler(0f, rotY, 0f);

            Vector3 scale = new Vector3();
            scale.x = _scale.x * Mathf.Lerp(3f, 1f, ratio);
            scale.y = _scale.y * Mathf.Lerp(3f, 1f, ratio);
            scale.z = _scale.z * Mathf.Lerp(3f, 1f, ratio);
            _model.transform.localScale = scale;
        }

    }

    public GameObject _modelRoot;
    public GameObject _effectRoot;
    public UIPanel _infoPanel;
    public UILabel _heroName;
    public UILabel[] _message;
    public GameObject _messageRoot;
    public GameObject _newSkillRoot;
    public UISprite _skillIcon;
    public UILabel _skillName;
    private GameObject _effect1;
    private GameObject _effect2;
    private HeroSlot _oldHeroSlot;
    private HeroSlot _newHeroSlot;
    /// <summary>
    /// One tween reused across opens; Clear resets it and CreateHeroModel starts it.
    /// </summary>
    private EnchantModelAni _modelAni = new EnchantModelAni();

    public HeroEnchantEffectUI() : base(eUI.HeroEnchantEffect) { }

    private void Clear()
    {
        _oldHeroSlot = null;
        _newHeroSlot = null;
        _modelAni.Clear();
        if (_heroName != null)
            _heroName.text = string.Empty;
        if (_messageRoot != null)
            _messageRoot.SetActive(false);
        if (_message != null)
        {
            for (int i = 0; i < _message.Length; i++)
            {
                if (_message[i] != null)
                    _message[i].text = string.Empty;
            }
        }
    }

    public void Open(HeroSlot oldHero, HeroSlot newHero)
    {
        Clear();
        // Invalid input leaves the cleared state and the dialog unopened.
        if (oldHero == null || oldHero.IsEmpty() || newHero == null || newHero.IsEmpty())
            return;

        _oldHeroSlot = oldHero;
        _newHeroSlot = newHero;
        Open();
    }

    public override void OnOpen(params object[] parameters)
    {
        base.OnOpen();

        // Both effects are instantiated on every open; they are parented and hidden only when
        // _effectRoot exists.
        GameObject awakeningFX = (BundleManager.Inst.Load("bd_effect.unity3d", "unit_hero_awakening01", typeof(GameObject))) as GameObject;
        if (awakeningFX != null)
        {
            _effect1 = (GameObject)GameObject.Instantiate(awakeningFX);
            if (_effect1 != null && _effectRoot != null)
            {
                _effect1.transform.parent = _effectRoot.transform;
                _effect1.transform.localPosition = Vector3.zero;
                _effect1.transform.localScale = Vector3.one;
                _effect1.SetActive(false);
            }
        }

        GameObject awakeningFX2 = (BundleManager.Inst.Load("bd_effect.unity3d", "unit_hero_awakening02", typeof(GameObject))) as GameObject;
        if (awakeningFX2 != null)
        {
            _effect2 = (GameObject)GameObject.Instantiate(awakeningFX2);
            if (_effect2 != null && _effectRoot != null)
            {
                _effect2.transform.parent = _effectRoot.transform;
                _effect2.transform.localPosition = Vector3.zero;
                _effect2.transform.localScale = Vector3.one;
                _effect2.SetActive(false);
            }
        }

        if (_infoPanel != null)
            _infoPanel.gameObject.SetActive(false);

        StartCoroutine(RunFX());
    }

    public override void OnUpdate()
    {
        // The tutorial touch check closes the popup as if OK were pressed and runs even while
        // hidden; the tween advances only while visible.
        if (Tutorial.IsTouchActionFinished(TutorialAction.eEventTouchType.HeroEnchantEffectUI_OkBtnTouch, false, true))
        {
            OnClick_Ok();
        }
        if (IsVisible)
        {
            _modelAni.Update();
        }
    }

    public override void OnRefreshUI()
    {
        base.OnRefreshUI();

        if (_oldHeroSlot == null || _oldHeroSlot.IsEmpty() || _newHeroSlot == null || _newHeroSlot.IsEmpty())
            return;
        
        if (_heroName != null)
            _heroName.text = string.Format("{0} +{1}", _newHeroSlot.HeroName, _newHeroSlot.EnchantLevel);

        // Messages are added in a fixed order: battle score, item slot, then new skill. Each is
        // added only when the new value is higher or the skill is new.
        List<string> messageList = new List<string>();

        // 전투력 증가
        int oldScore = _oldHeroSlot.BattleScore;
        int newScore = _newHeroSlot.BattleScore;
        if (newScore > oldScore)
        {
            messageList.Add(StringUtil.GetString("HeroEnchant_BattleScoreFormat",
                StringUtil.NumberText(oldScore),
                StringUtil.NumberText(newScore)));
        }

        // 아이템 슬롯 확장
        int oldItemSlotCount = _oldHeroSlot.EquipSlotCount;
        int newItemSlotCount = _newHeroSlot.EquipSlotCount;
        if (newItemSlotCount > oldItemSlotCount)
        {
            messageList.Add(StringUtil.GetString("HeroEnchant_OpenNewItemSlot"));
        }

        // 기존에 없던 스킬을 배우면 해당 스킬을 표시한다
        SkillSlot learnSkill = null;
        // Only the first skill that is non-empty, above level 0 and not held by the old hero is
        // shown.
        SkillSlot[] newSlots = _newHeroSlot.Skills;
        if (newSlots != null)
        {
            for (int i = 0; i < newSlots.Length; i++)
            {
                SkillSlot newSlot = newSlots[i];
                if (newSlot == null || newSlot.IsEmpty() || newSlot.Level <= 0)
                    continue;
                if (!_oldHeroSlot.HasSkill(newSlot.SkillIndex))
                {
                    learnSkill = newSlot;
                    break;
                }
            }
        }

        if (_newSkillRoot != null)
        {
            _newSkillRoot.SetActive(learnSkill!=null);
        }

        if (learnSkill != null)
        {
            messageList.Add(StringUtil.GetString("HeroEnchant_OpenNewSkill"));
            if (_skillIcon != null)
            {
                _skillIcon.spriteName = learnSkill.Info.icon;
                _skillIcon.gameObject.SetActive(_skillIcon.isValid);
            }
            if (_skillName != null)
            {
                int skillLevel = learnSkill.Level > 0 ? learnSkill.Level : 1;
                _skillName.text = string.Format("Lv.{0} {1}", skillLevel, StringUtil.GetString(learnSkill.Info.name));
            }
        }

        if (_message != null)
        {
            // Fills as many labels as there are both labels and messages; three labels and two
            // messages leave the third with the empty text set by Clear.
            for (int i = 0; i < _message.Length && i < messageList.Count; i++)
            {
                if (_message[i] != null)
                    _message[i].text = messageList[i];
            }
        }
        // The root is only switched on here; with no messages it stays as Clear left it.
        if (_messageRoot != null)
        {
            if (messageList.Count > 0)
                _messageRoot.SetActive(true);
        }
    }

    /// <summary>
    /// Applies the named layer to t and, through the recursion, to every descendant.
    /// </summary>
    private void ChangeLayersRecursively(Transform t, string name)
    {
        t.gameObject.layer = LayerMask.NameToLayer(name);
        foreach(Transform children in t)
        {
            children.gameObject.layer = LayerMask.NameToLayer(name);
            ChangeLayersRecursively(children, name);
        }
    }

    private void ChangeSortingOrder(GameObject obj, int order)
    {
        if (obj == null)
            return;

        Renderer ren = obj.GetComponent<Renderer>();
        if (ren != null)
        {
            ren.sortingOrder = order;
        }
        Renderer[] rens = obj.GetComponentsInChildren<Renderer>();
        if (rens != null )
        {
            foreach (Renderer r in rens)
            {
                if (r != null)
                    r.sortingOrder = order;
            }
        }
    }

    public IEnumerator RunFX()
    {
        if (_effect1 != null)
        {
            _effect1.SetActive(true);
            // Effects use sorting order 505 and the model 507, so within one sorting layer the
            // model draws over both effects.
            ChangeSortingOrder(_effect1, 505);
            SoundManager.Instance.PlayEffectSound("awaken", false);
        }

        yield return new WaitForSeconds(0.4f);
        CreateHeroModel();

        // Uses the first Animator under the dialog; if there is none, the coroutine ends and the
        // second effect and info panel stay hidden.
        Animator[] anim = GetComponentsInChildren<Animator>();
        if (anim == null || anim.Length <= 0 || anim[0] == null)
        {
            yield break;
        }

        // Waits frame by frame for the attack state, then for idle, where IsAtt is cleared; if the
        // animator never reaches these states the coroutine keeps waiting.
        while (true)
        {
            AnimatorStateInfo state = anim[0].GetCurrentAnimatorStateInfo(0);
            if (state.IsName("att"))
                break;
            yield return null;
        }
        while (true)
        {
            AnimatorStateInfo state = anim[0].GetCurrentAnimatorStateInfo(0);
            if (state.IsName("idle"))
            {
                anim[0].SetBool("IsAtt", false);
                break;
            }
            yield return null;
        }

        if (_effect2 != null)
        {
            _effect2.SetActive(true);
            ChangeSortingOrder(_effect2, 505);
        }
        if (_infoPanel != null)
            _infoPanel.gameObject.SetActive(true);
    }

    public void CreateHeroModel()
    {
        if (_oldHeroSlot == null || _oldHeroSlot.IsEmpty() || _oldHeroSlot.SlotArmyInfo == null ||
            _newHeroSlot == null || _newHeroSlot.IsEmpty() || _newHeroSlot.SlotArmyInfo == null ||
            _modelRoot == null)
            return;

        // The model comes from the new hero's army info; its bundle is the unit name plus _p and
        // its controller the unit name plus .controller.
        UnitInfo unitInfo = DbManager.Instance._data_unitInfo.GetUnitInfo(_newHeroSlot.SlotArmyInfo.model);
        if (unitInfo == null)
            return;

        string bundleName = unitInfo.name + "_p";
        string controllerName = unitInfo.name + ".controller";

        GameObject UnitFBX = (BundleManager.Inst.Load(bundleName, typeof(GameObject))) as GameObject;
        if (UnitFBX == null)
            return;

        GameObject newObj = GameObject.Instantiate(UnitFBX) as GameObject;
        if (newObj == null)
            return;

        ChangeLayersRecursively(newObj.transform, "GUI");

        // Placed under _modelRoot at a quarter of its prefab scale, at the root's origin.
        newObj.transform.parent = _modelRoot.transform;
        newObj.transform.localScale = newObj.transform.localScale * 0.25f;
        newObj.transform.localRotation = new Quaternion(0, 0, 0, 0);
        newObj.transform.localPosition = Vector3.zero;

        HeroEnchantEffectUnitModel aniListener = newObj.AddComponent<HeroEnchantEffectUnitModel>();

        UnitShader unitShader = newObj.AddComponent<UnitShader>();
        unitShader.SetShader("Custom/UnitSpecularAnimRimLightNoShadow");
        unitShader.SetColor("_RimColor"
            , new Color(0.345f, 0.345f, 0.345f, 1f));
        unitShader.SetFloat("_ColorWeight", 1.5f);
        unitShader.SetFloat("_Thickness1", 0.5f);
        unitShader.SetFloat("_Specular", 2f);

        float mainCamPosZ = 0;
        // _MainCamPos is a global shader vector, so it reaches every material that reads it; its Z
        // depends on whether the scene is Conquest.
        if (ns.Single<SceneManager>.Instance.CurrSceneType == eScene.Conquest)
        {
            mainCamPosZ = -1000f;
        }
        else
        {
            mainCamPosZ = -10f;
        }
        Shader.SetGlobalVector("_MainCamPos", new Vector3(200f, 0f, mainCamPosZ));

        Animator unitAnim = newObj.GetComponent<Animator>();
        if (unitAnim != null)
        {
            unitAnim.runtimeAnimatorController = (BundleManager.Inst.Load(controllerName, typeof(RuntimeAnimatorController))) as RuntimeAnimatorController;
            // IsAtt starts the attack RunFX waits on; RunFX clears it once idle is reached.
            unitAnim.SetBool("IsAtt", true);
        }

        ChangeSortingOrder(newObj.gameObject, 507);

        // The tween moves the root, not the new model, starting from the root's current scale.
        _modelAni.Play(_modelRoot);
    }

    public void OnClick_Ok()
    {
        UnitShader.ClearMaterialList();
        UIManager.Instance.ClosePopup(this);
    }
}
