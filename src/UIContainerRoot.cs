/*
 * Base MonoBehaviour for UI containers, with static helpers that load prefabs through
 * ResourceManager, clone and parent children, attach input and value-change delegates to child
 * controls, put textures on SimpleSprite controls and run HOTween scale effects. Each texture swap
 * is tracked per sprite in _UnloadPathKeySimpleSprite. When a sprite's texture is replaced or
 * cleared, or its container is destroyed, the key it used is passed to UIControlManager.
 * DestroyContainer runs teardown in this order: a subclass hook, key release for every nested
 * container, destruction through ResourceManager, and then killing the looping tweens that
 * PlaySelectAction recorded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using Holoville.HOTween;
using OBTARIX;

public class UIContainerRoot : MonoBehaviour, IPrefabPoolObject, IUIObjectBase
{
    /// <summary>
    /// SetName keeps this equal to the GameObject name; UILItemChildBase also presets it on clones
    /// while creating them.
    /// </summary>
    public string _name;

    /// <summary>
    /// IsVisible compares against this cached flag, not against the GameObject's active state, and
    /// it starts true whatever the object's real state is.
    /// </summary>
    protected bool _isVisible = true;
    /// <summary>
    /// Cached enable flag, starting true; ControlIsEnable compares against it before touching any
    /// control.
    /// </summary>
    protected bool _controlIsEnable = true;

    public bool _isOpened { get; protected set; }

    public bool _waitAwake = true;        //기다려야 하는지

    //Path key-SimpleSprite info
    public Dictionary<SimpleSprite, ChangeSpriteAction> _UnloadPathKeySimpleSprite = new Dictionary<SimpleSprite, ChangeSpriteAction>();
    //Path key-ParticleControler info
    public Dictionary<UIParticleController, int> _UnloadPathKeyParticle = new Dictionary<UIParticleController, int>();

    /// <summary>
    /// Only PlaySelectAction adds to this list; during DestroyContainer, KillHotwen kills every
    /// entry and empties it.
    /// </summary>
    public List<Tweener> _hotweenList = new List<Tweener>();


    //==================================================================================================
    //리소스 만들기

    protected static GameObject GetResourcePrefab(int pathKey, string tag = null, bool instantiate = true)
    {
        // With instantiate false the caller gets the loaded asset itself and must clone it, as
        // CreateChild(Transform, GameObject, ...) does; the `as` cast yields null when the
        // resource is not a GameObject.
        return SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, tag, instantiate) as GameObject;
    }
    //==================================================================================================

    public bool IsVisible
    {
        get { return this._isVisible;}
        set
        {
            // An unchanged value skips SetActive entirely.
            if (this._isVisible == value)
                return;

            this._isVisible = value;
            this.gameObject.SetActive(value);
        }
    }

    public bool ControlIsEnable
    {
        get { return this._controlIsEnable; }
        set
        {
            if (this._controlIsEnable == value)
                return;

            this._controlIsEnable = value;

            //자신 및 모든 하위 컨테이너의 컨트롤들의 ControlIsEnabled 값 바꿈
            AutoSpriteControlBase[] arrAutoSpriteControlBase = this.transform.GetComponentsInChildren<AutoSpriteControlBase>();
            // GetComponentsInChildren without the includeInactive flag covers this object and its
            // active descendants only, so controls under inactive children keep their previous
            // controlIsEnabled.
            for (int i = 0; i < arrAutoSpriteControlBase.Length; i++)
            {
                arrAutoSpriteControlBase[i].controlIsEnabled = value;
            }
        }
    }

    //====================================================================================================
    //등장 하는 것처럼 이펙트

    public static void TransformEffect(Transform tr, Action completeAction = null)
    {
        if (tr == null)
            return;

        // The original scale is captured first, so the second tween returns to it. The scale rises
        // to 110% in 0.05 s and comes back in another 0.05 s, and only then does completeAction
        // run; for example, (2,2,2) goes to (2.2,2.2,2.2) and back.
        Vector3 oriScale = tr.localScale;
        HOTween.To(tr, 0.05f, new TweenParms().Prop("localScale", oriScale * 1.1f)
            .OnComplete(() =>
            {
                HOTween.To(tr, 0.05f, new TweenParms().Prop("localScale", oriScale)
                    .OnComplete(() =>
                    {
                        if (completeAction != null)
                            completeAction();
                    }));
            }));
    }

    public void SetName(string newName)
    {
        // Null or empty names are ignored, and both _name and the GameObject name stay as they
        // were.
        if (string.IsNullOrEmpty(newName))
        {
            return;
        }
        _name = newName;
        gameObject.name = newName;
    }
    //====================================================================================================

    #region IUIObjectBase 멤버

    public virtual void Open() { }

    public virtual void Close() { }

    public virtual void Refresh() { }

    public virtual void ShowTween() { }

    protected virtual void ShowTweenComplete() { }

    public virtual void HideTween() { }

    protected virtual void HIdeTweenComplete() { }

    public virtual void InitializeResoucre() { }

    #endregion

    #region IPrefabPoolObject 멤버

    public virtual void UpdateInPrefabPool() { }

    #endregion

    //====================================================================================================
    //우리가 부를수 있는 자식 만들기
    public static T FindChildComponent<T>(Transform parentTransform, string childName)
        where T : Component
    {
        // Returns null when the parent, the named child, or a T on that child is missing, so the
        // delegate helpers below need only one null check.
        if (parentTransform == null)
            return null;

        Transform childTransform = parentTransform.FindChild(childName);
        if (childTransform == null)
            return null;

        T child = childTransform.GetComponent<T>();
        return child;
    }

    public static void SetChildComponent<T>(Transform parent, ref T _control, string childName)
        where T : Component
    {
        // If the parent or child is missing, _control keeps its previous value; if the child
        // exists but has no T, _control becomes null.
        if (parent == null)
            return;

        Transform childTransform = parent.FindChild(childName);
        if (childTransform == null)
            return;

        _control = childTransform.GetComponent<T>();
    }

    public static void AddChildComponent<T>(Transform parent, ref T _control, string childName)
        where T : Component
    {
        if (parent == null)
            return;

        Transform childTransform = parent.FindChild(childName);
        if (childTransform == null)
            return;

        // Always adds a new T, even when the child already has one.
        _control = childTransform.gameObject.AddComponent<T>();
    }

    public static T SetInputDelegate<T>(Transform parentTransform, string childName, EZInputDelegate del)
        where T : AutoSpriteControlBase
    {
        // When the control is missing, no delegate is touched and the caller gets null.
        T child = FindChildComponent<T>(parentTransform, childName);
        if (child == null)
            return null;

        child.SetInputDelegate(del);
        return child;
    }

    public static T AddInputDelegate<T>(Transform parentTransform, string childName, EZInputDelegate del)
        where T : AutoSpriteControlBase
    {
        T child = FindChildComponent<T>(parentTransform, childName);
        if (child == null)
            return null;

        child.AddInputDelegate(del);
        return child;
    }

    public static T AddValueChangeDelegate<T>(Transform parentTransform, string childName, EZValueChangedDelegate del)
        where T : AutoSpriteControlBase
    {
        T child = FindChildComponent<T>(parentTransform, childName);
        if (child == null)
            return null;

        child.AddValueChangedDelegate(del);
        return child;
    }

    public static T CreateChild<T>(Transform parentTransform, int pathKey, string childName, Vector3 position)
        where T : Component
    {
        // If the prefab cannot be loaded, a fresh empty GameObject takes its place, unparented and
        // at the world origin, so this overload still hands back a component; the log records the
        // failing pathKey.
        GameObject childGo = CreateChild(parentTransform, pathKey, childName, position);
        if (childGo == null)
        {
            childGo = new GameObject();
            Debug.LogError("UIContainerRoot.CreateChild(...), GameObject is null, pathKey = " + pathKey);
        }

        T component = childGo.GetComponent<T>();   //기존에 있는 Component
        if (component == null)
        {
            component = childGo.AddComponent<T>();  //새롭게 Component를 추가해줌
        }
        return component;
    }

    public static T CreateChild<T>(Transform parentTransform, string childName, Vector3 position)
        where T : Component
    {
        GameObject childGo = CreateChild(parentTransform, childName, position);
        if (childGo == null)
            return null;

        T component = childGo.GetComponent<T>();   //기존에 있는 Component
        if (component == null)
        {
            component = childGo.AddComponent<T>();  //새롭게 Component를 추가해줌
        }
        return component;
    }

    public static GameObject CreateChild(Transform parentTransform, int pathKey, string childName, Vector3 position)
    {
        // Loads the asset without instantiating it, and the prefab overload then clones and
        // parents it; a missing asset makes the result null.
        return CreateChild(parentTransform, GetResourcePrefab(pathKey, null, false), childName, position);
    }

    public static GameObject CreateChild(Transform parentTransform, string childName, Vector3 position)
    {
        // A new GameObject keeps Unity's default name when childName is null or empty.
        GameObject childGo = new GameObject();
        if (string.IsNullOrEmpty(childName) == false)
            childGo.name = childName;
        // With a null parentTransform, AddChild returns early and the object stays at the scene
        // root.
        AddChild(parentTransform, childGo.transform, position);
        return childGo;
    }

    public static GameObject CreateChild(Transform parentTransform, GameObject resourcePrefab, string childName, Vector3 position)
    {
        if (resourcePrefab == null)
            return null;

        //자식 만듬
        GameObject childGo = UnityEngine.Object.Instantiate(resourcePrefab) as GameObject;

        // The clone is renamed only when a name is given; it is parented either way.
        if (string.IsNullOrEmpty(childName) == false && childGo != null)
        {
            childGo.name = childName;
        }
        // A null parent leaves the clone unparented, but it is still returned.
        if (childGo != null)
            AddChild(parentTransform, childGo.transform, position);

        return childGo;
    }

    public static void AddChild(Transform parentTransform, Transform child, Vector3 position)
    {
        if (parentTransform == null)
            return;

        if (child == null)
            return;

        //센터 작업
        Vector3 oldScale = child.transform.localScale;

        // Assigning Transform.parent keeps the world transform and so rewrites localScale by the
        // parent's scale. Restoring the saved value makes the child scale with its new parent
        // instead: a child at local scale 1 under a parent of scale 2 would become 0.5, is reset
        // to 1, and is drawn at world scale 2. The position is then set in the parent's local
        // space.
        child.parent = parentTransform;
        child.localScale = oldScale;
        child.localPosition = position;
    }
    //====================================================================================================

    public static SimpleSprite CreateSprite(Transform parent, string spriteName, int pathKey, Vector3 position, bool isAlpha)
    {
        SimpleSprite simpleSprite = null;
        // isAlpha only picks which of two fixed sprite prefab keys is used; pathKey is the
        // texture, loaded afterwards, and a pathKey of zero or less leaves the sprite without one.
        if (isAlpha == true)
        {
            simpleSprite = CreateChild<SimpleSprite>(parent, 350010, spriteName, position);
        }
        else
        {
            simpleSprite = CreateChild<SimpleSprite>(parent, 350011, spriteName, position);
        }

        SetSpriteTexture(simpleSprite, pathKey);

        return simpleSprite;
    }

    //====================================================================================================

    public UIParticleController CreateUIParticle(Transform parant, int pathKey, string particleName, Vector3 Pos)
    {
        // Non-positive keys return before anything is loaded.
        if (pathKey <= 0)
            return null;

        UIParticleController particle = CreateChild<UIParticleController>(parant, pathKey, particleName, Pos);

        //parant부모 rendering 에 유니티 파티클 purtcle Render 시킨다.
        if (parant != null && parant.renderer != null && parant.renderer.material != null && particle != null)
        {
            //유니티 파티클 렌더러 가져옴.
            Renderer[] arrRenderer = particle.transform.gameObject.GetComponentsInChildren<Renderer>(true);
            // The render-queue copy is skipped when the parent has no renderer or material, or
            // when no particle was created.
            if (arrRenderer != null)
            {
                for (int i = 0; i < arrRenderer.Length; i++)
                {
                    //비어 있는가
                    if (arrRenderer[i] == null || arrRenderer[i].material == null)
                        continue;

                    // Every renderer under the particle, including inactive ones, takes the
                    // parent's queue; for example, a parent at 3000 puts all of them at 3000, so
                    // they sort with the sprite they sit on rather than by their own material.
                    arrRenderer[i].material.renderQueue = parant.renderer.material.renderQueue;
                }
            }
        }

        return particle;
    }

    //====================================================================================================

    public static void SetSpriteTexture(SimpleSprite simpleSprite, int pathKey)
    {
        // The texture is applied from AssetBundleManager's load callback at its own pixel size; a
        // null sprite or non-positive key returns before anything is registered.
        if (simpleSprite == null)
            return;

        if (pathKey <= 0)
            return;

        // Keys that IsAssetBundle reports are registered with Assets as UI assets before the
        // bundle load is requested.
        if (SingletonGameObjectBase<ResourcePathManager>.Instance.IsAssetBundle(pathKey) == true)
        {
            SingletonGameObjectBase<Assets>.Instance.AddUIAsset(pathKey);
        }

        SingletonGameObjectBase<AssetBundleManager>.Instance.LoadAssetBundle(pathKey, () =>
        {

            Texture2D mainTexture = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, null, false) as Texture2D;
            // A failed texture load leaves the sprite unchanged and registers nothing.
            if (mainTexture == null)        //4096(이미지 체크)
            {
            }
            else
            {
                // The sprite is checked again because this runs inside the load callback, possibly
                // after the sprite was destroyed.
                if (simpleSprite != null)
                {
                    // The key is registered with UIControlManager only once a texture is actually
                    // applied.
                    SingletonGameObjectBase<UIControlManager>.Instance.AddOrUpdateUnloadPathKey(pathKey);
                    SetSpriteTexture(simpleSprite, mainTexture);
                }
            }
        });


    }

    public static void SetSpriteTexture(SimpleSprite simpleSprite, int pathKey, int width, int height, Action<bool> afterEvent = null)
    {
        // A null or non-texture result makes the next call return without effect and without
        // firing afterEvent.
        Texture2D mainTexture = SingletonGameObjectBase<ResourceManager>.Instance.LoadResource(pathKey, null, false) as Texture2D;
        SetSpriteTexture(simpleSprite, mainTexture, width, height, afterEvent);

    }

    public static void SetSpriteTexture(SimpleSprite simpleSprite, Texture2D mainTexture, Action<bool> afterEvent = null)
    {
        // Width and height come from the texture, so the sprite takes its pixel size.
        if (mainTexture == null)
            return;

        SetSpriteTexture(simpleSprite, mainTexture, mainTexture.width, mainTexture.height, afterEvent);
    }

    public static void SetSpriteTexture(SimpleSprite simpleSprite, Texture2D mainTexture, int width, int height, Action<bool> afterEvent = null)
    {
        // afterEvent is only invoked when both sprite and texture are present.
        if (simpleSprite == null || simpleSprite.gameObject == null || mainTexture == null)
            return;

        float fixedWidth = (float)width;
        float fixedHeight = (float)height;

         // A negative size means "derive it": one negative side follows the texture's aspect
         // ratio, and two negatives take the texture's size; zero is not treated this way. For
         // example, a 512x256 texture with width -1 and height 128 gives a width of 512*(128/256)
         // = 256.
         if (fixedWidth < 0 && fixedHeight > 0)
             fixedWidth = mainTexture.width * (fixedHeight / mainTexture.height);
         else if (fixedWidth > 0 && fixedHeight < 0)
             fixedHeight = mainTexture.height * (fixedWidth / mainTexture.width);
         else if (fixedWidth < 0 && fixedHeight < 0)
         {
             fixedWidth = mainTexture.width;
             fixedHeight = mainTexture.height;
         }
        
        // Setup then maps the whole texture, with its pixel origin at (0, texture height) and its
        // pixel size equal to the texture's, while the on-screen size is fixedWidth by
        // fixedHeight.
        simpleSprite.renderer.material.mainTexture = mainTexture;

        // e.g. Setup( 400, 400, new Vector2(0, 512), new Vector2(512,512))
        simpleSprite.Setup((int)fixedWidth, (int)fixedHeight, new Vector2(0, mainTexture.height), new Vector2(mainTexture.width, mainTexture.height));


        // afterEvent fires with true before any fade-in starts.
        if (afterEvent != null)
            afterEvent(true);


        // A partly transparent sprite is tweened to opaque white over 0.15 s on a time-scale
        // independent update, so the fade still runs when the game's time scale is 0; any tint in
        // the RGB channels is replaced by white.
        if (simpleSprite.Color.a < 1.0f)
        {
                TweenParms paramsParms = new TweenParms().Prop("Color", new Color(1.0f, 1.0f, 1.0f, 1.0f)).UpdateType(Holoville.HOTween.UpdateType.TimeScaleIndependentUpdate);
            HOTween.To(simpleSprite, 0.15f, paramsParms);
        }
    }
    //====================================================================================================

    public static SpriteText CreateText(Transform parent, int pathKey, string name, Vector3 position, float characterSize, SpriteText.Anchor_Pos anchor, SpriteText.Alignment_Type alignment)
    {
        // Size, anchor and alignment are applied after creation and override whatever the prefab
        // had.
        SpriteText text = CreateChild<SpriteText>(parent, pathKey, name, position);
        if (text == null)
            return null;

        //글자 크키
        text.SetCharacterSize(characterSize);

        //글자 정렬
        text.SetAnchor(anchor);

        //한줄 씩
        text.SetAlignment(alignment);

        return text;
    }

    //====================================================================================================

    public void PlaySelectAction(Transform target)
    {
        if (target == null)
            return;

        // Restart before Kill brings a running tween on this transform back to its start values
        // before it is removed, so the new loop starts clean.
        if (HOTween.IsTweening(target))
        {
            HOTween.Restart(target);
            HOTween.Kill(target);
        }

        // The scale is reset to 1, then loops forever with a yoyo between (1,1,1) and
        // (1.05,1.05,1), 0.4 s each way. Because the loop never ends by itself, the tweener is
        // stored so that KillHotwen can stop it.
        target.localScale = new Vector3(1.0f, 1.0f, 1.0f);
        Tweener tweener = HOTween.To(target, 0.4f, new TweenParms().Prop("localScale", new Holoville.HOTween.Plugins.Core.PlugVector3(new Vector3(1.05f, 1.05f, 1.0f), false))
            .Loops(-1, Holoville.HOTween.LoopType.Yoyo).Ease(EaseType.EaseInOutSine));

        _hotweenList.Add(tweener);
    }

    public static void PlayClickAction(Transform target, Vector3 baseScale, Holoville.HOTween.Core.TweenDelegate.TweenCallback completeAction = null)
    {
        if (target == null)
            return;

        if (HOTween.IsTweening(target))
        {
            HOTween.Restart(target);
            HOTween.Kill(target);
        }

        // Starts at baseScale and runs a 0.2 s Punch on localScale with (1,1,1) as its absolute
        // value; completeAction is attached through OnComplete.
        target.localScale = baseScale;
        HOTween.Punch(target, 0.2f, new TweenParms().Prop("localScale", new Vector3(1.0f, 1.0f, 1.0f), false)
                .TimeScale(1.0f)
                .OnComplete(completeAction), 4, 0.1f);
    }


    public static void PlayClickAction(Transform target, Holoville.HOTween.Core.TweenDelegate.TweenCallback completeAction = null)
    {
        if (target == null)
            return;

        // If a tween is already running, it is only restarted and the method returns, so no new
        // tween is made and completeAction is not attached.
        if (HOTween.IsTweening(target))
        {
            HOTween.Restart(target);
            return;
        }
        else
        {

            // Starts at 90% of the current scale and punches back to it; for example, (1,1,1)
            // drops to (0.9,0.9,0.9) with (1,1,1) as the target value.
            Vector3 startScale = target.localScale;
            Vector3 endScale = target.localScale;

            target.localScale = endScale *0.9f;
            HOTween.Punch(target, 0.2f, new TweenParms().Prop("localScale", startScale, false)
                    .TimeScale(1.0f)
                    .OnComplete(completeAction), 4, 0.1f);
        }
    }

    public static void PlayClickAction(Transform target, Vector3 start, Vector3 end)
    {
        if (target == null)
            return;

        if (HOTween.IsTweening(target))
        {
            HOTween.Restart(target);
            HOTween.Kill(target);
        }

        // start is applied at once and end is the Punch target value.
        target.localScale = start;

        HOTween.Punch(target, 0.2f, new TweenParms().Prop("localScale", end, false)
                .TimeScale(1.0f), 4, 0.1f);
    }

    public static void StopClickAction(Transform target)
    {
        if (target == null)
            return;

        if (HOTween.IsTweening(target))
        {
            HOTween.Restart(target);
            HOTween.Kill(target);
        }

        // Always ends at unit scale, whatever scale the target had before.
        target.localScale = new Vector3(1.0f, 1.0f, 1.0f);
    }

    public static Audio PlayUISound(UIConstants.UISound sounds, float volume = 1.0f, bool isRepeat = false)
    {
        // The enum value is cast to the sound id SoundManager plays, with MagnifyType fixed at
        // None.
        return SingletonGameObjectBase<SoundManager>.Instance.Play((int)sounds, volume, isRepeat, Audio.MagnifyType.None);
    }

    public void InpuBlock(bool isBlock, string buttonPath)
    {
        // An empty path affects every UIButton below this container, including inactive ones;
        // otherwise only the button at that path changes, and a path with no button does nothing.
        // Blocking sets controlIsEnabled to false.
        if (string.IsNullOrEmpty(buttonPath))
        {
            UIButton[] arrButton = this.transform.GetComponentsInChildren<UIButton>(true);
            for (int i = 0; i < arrButton.Length; i++)
            {
                arrButton[i].controlIsEnabled = !isBlock;
            }
        }
        else
        {
            UIButton button = GameUtil.GetComponentByPath<UIButton>(transform, buttonPath);
            if (button != null)
            {
                button.controlIsEnabled = !isBlock;
            }
        }
    }
    //====================================================================================================
    //지금 원하는 것을 그림 벗기기
    /// <summary>
    /// Impl. for switching texture 
    /// </summary>
    /// <param name="simpleSprite"></param>
    /// <param name="pathKey"></param>
    protected void AddOrUpdateUnloadPathKey(SimpleSprite simpleSprite, int pathKey, Coroutine coroutine)
    {
        // Each sprite holds at most one entry. When an entry already exists, the previous action
        // is passed to UIControlManager.ArrangeUnloadPathKey before it is overwritten, so that
        // manager still sees the old key.
        ChangeSpriteAction value = new ChangeSpriteAction(pathKey, coroutine);
        if (_UnloadPathKeySimpleSprite.ContainsKey(simpleSprite) == true)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.ArrangeUnloadPathKey(_UnloadPathKeySimpleSprite[simpleSprite]);
            _UnloadPathKeySimpleSprite[simpleSprite] = value;
        }
        else
        {
            _UnloadPathKeySimpleSprite.Add(simpleSprite, value);
        }
    }
    //중지 시키기
    public void ClearSimpleSprite(SimpleSprite simpleSprite)
    {
        // The tracked entry, if any, is handed back first; even a sprite without an entry then
        // loses its texture and is set to zero size.
        if (simpleSprite != null)
        {
            //정리
            if (_UnloadPathKeySimpleSprite.ContainsKey(simpleSprite) == true)
            {
                SingletonGameObjectBase<UIControlManager>.Instance.ArrangeUnloadPathKey(_UnloadPathKeySimpleSprite[simpleSprite]);
                _UnloadPathKeySimpleSprite.Remove(simpleSprite);
            }

            simpleSprite.renderer.material.mainTexture = null;
            simpleSprite.Setup(0, 0, new Vector2(0, 0), new Vector2(0, 0));
        }
    }

    public void ChangeSimpleSprite(SimpleSprite simpleSprite, int pathKey, int width = -1, int height = -1, bool isSelfDestroy = false, Action<bool> afterEvent = null, bool isTweenAlpha = false)
    {
        // UIControlManager performs the swap and returns its coroutine. When isSelfDestroy is
        // true, the result is not tracked here, so neither ClearSimpleSprite nor TryUnloadPathKey
        // will hand it back.
        Coroutine coroutine = SingletonGameObjectBase<UIControlManager>.Instance.ChangeSimpleSprite(simpleSprite, pathKey, width, height, isSelfDestroy, afterEvent, isTweenAlpha);
        if (isSelfDestroy == false)
            AddOrUpdateUnloadPathKey(simpleSprite, pathKey, coroutine);
    }

    public void TryUnloadPathKey()
    {
        // The whole dictionary goes to the manager before it is cleared; clearing first would pass
        // an empty set, and an already empty dictionary skips the call.
        if (_UnloadPathKeySimpleSprite.Count > 0)
        {
            SingletonGameObjectBase<UIControlManager>.Instance.ArrangeUnloadPathKey(_UnloadPathKeySimpleSprite);
            _UnloadPathKeySimpleSprite.Clear();
        }
    }

    //====================================================================================================
    //이게 나오기 전에 할일 정리
    public void DestroyContainer()
    {
        // Subclass cleanup runs first, while the children still exist.
        DestroyContainerProccess();

        //하위 container도 정리
        UIContainerRoot[] arrUIConatinerRoot = gameObject.GetComponentsInChildren<UIContainerRoot>(true);
        // GetComponentsInChildren includes this object and inactive descendants, so every nested
        // container, this one included, gives up its sprite keys; the later TryUnloadPathKey on
        // this container then finds an empty dictionary.
        for (int i = 0; i < arrUIConatinerRoot.Length; i++)
        {
            arrUIConatinerRoot[i].TryUnloadPathKey();
        }

        TryUnloadPathKey();
        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(gameObject, 0.0f);
        SingletonGameObjectBase<ResourceManager>.Instance.DestroyObject(this, 0.0f);
        // Stops the endless loops started by PlaySelectAction, which never finish on their own.
        KillHotwen();
    }
    protected void KillHotwen()
    {
        // Kills each stored tweener, then empties the list, so a second call does nothing.
        int count = _hotweenList.Count;
        for (int i = 0; i < count; i++)
        {
            HOTween.Kill(_hotweenList[i]);
        }

        _hotweenList.Clear();
    }

    /// <summary>
    /// Hook for subclasses; it runs at the start of DestroyContainer, before any key is released.
    /// </summary>
    protected virtual void DestroyContainerProccess() { }
}
