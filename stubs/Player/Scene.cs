/*
 * Part of the stand-in player, not of the game: the scene that the Unity editor would hold, and
 * the prefabs and assets at GlobalResPath's paths, with blank placeholder art.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Builds the scene and registers the assets. The UI is written as an outline: one object a line,
/// a space of indent a level deeper, then "x,y" for its position in UI units ("T" is the top edge)
/// and "-" when it starts hidden. Each field of a controller is set to the object of its subtree
/// named as the field, with the component the field's type asks for.
/// </summary>
public static class Scene
{
    private const string UI = @"
UICtrlLoading
 Root
  MainRect
  Loading 0,200
  ProgressRoot 0,-400
   Progress
UICtrlGame
 RootRect
 Root -
  Top 0,T
   TopGroup_rect
    Head -440,0
     HeadImg
    UserNameTxt -300,0
    CoinGroup_rect 250,0
     CoinIconRect -60,0
     Coin
     Coin_Text 60,0
    RedPacketRoot 420,0 -
     RedPacket
     RedPacketFlyStart
     RedPacket_Text 0,-60
    Task 420,-150
    NewuserWelfareRoot -440,-150 -
     NewuserWelfare
     NewuserWelfareNum_txt 0,-60
     NewuerWelfareCanReceiveRoot_obj 60,40 -
      NewuerWelfareCanReceive_animator
   MiddleGroup_rect
    CurLevel_Text -400,0
    AllLevel_txt -400,-80
    CurLevelTargetScore_txt 0,0
    TotalScore_txt 400,0
    SliderRect 0,-80
     Progress
    TargetSuccess 300,-80 -
  CoinFlyStart
  NewuerWelfareTaskRoot_obj 0,500 -
   NewuerWelfareTask_ani
   NewuserWelfareTargetTips
    NewuserWelfareTargetTips_rect
    NewuserWelfareTargetTipsTxt_rect
    NewuserWelfareTargetTips_txt
    NewuserWelfareReceiveTips
  Guide -
   Animation
   GuideText 0,120
  TreasureBox 400,-300 -
   TreasureBoxAni
  NewuserWelfareBG_obj -
   NewuserWelfareBG_img
   NewuserWelfareSircle_img
   NewuserWelfareGuideBGChange_ani
   NewuserWelfareGuideSircleChange_ani
  NewuserWelfareGuideRoot_obj -
   NewuserWelfareGuide
   NewuserWelfareGuide_ani
UICtrlBlackBG
 Root -
  BlackImg
  BlackAni
  SircleAni
   SircleImg
UICtrlPopupHints
 Hints 0,300
  Great
  Fabulous
  Awesome
  Incredible
  TargetSuccess
  GameSuccess
 Animation
UICtrlReconnection
 Root -
  DescribeTxt 0,100
  RestartBtn -200,-100
  ContinueBtn 200,-100
";

    /// <summary>
    /// The clips that the code names, with their lengths in seconds; every Animation holds those
    /// it needs.
    /// </summary>
    private static readonly Dictionary<string, float> s_Clips = new Dictionary<string, float>
    {
        { "Anim_Guide", 1f },
        { "Anim_boxfly", 2f },
        { "Anim_UI_NewerWelfareGuideImg_open", 0.5f },
        { "Anim_UI_NewerWelfareGuideImg_close", 0.5f },
        { "Anim_UI_ActivityStartTips_open", 0.5f },
        { "Anim_UI_ActivityStartTips_close", 0.5f },
        { "Anim_UI_NewerWelfare_GuideBG_Change", 0.5f },
        { "Anim_UI_BlackBG_sircle", 0.5f },
        { "Anim_PopupHints", 1.25f },
    };

    /// <summary>
    /// Makes the scene in the editor's order and registers the assets; returns the Canvas.
    /// </summary>
    public static GameObject Build(float topY)
    {
        GameObject launch = new GameObject("Launch");
        launch.AddComponent<Launch>();
        GameObject sound = Child(Child(launch.transform, "AudioRoot", false).transform, "Sound", false);
        sound.AddComponent<AudioSource>();
        sound.AddComponent<AudioSource>();

        GameObject cameraObj = new GameObject("2DCamera");
        Camera camera = cameraObj.AddComponent<Camera>();
        camera.orthographicSize = 9.6f;
        cameraObj.AddComponent<CameraAdapter>().MapCamera = camera;

        GameObject canvas = Child(cameraObj.transform, "Canvas", true);
        canvas.transform.localScale = new Vector3(0.01f, 0.01f, 1f);
        Component controller = null;
        Stack<Transform> parents = new Stack<Transform>();
        foreach (string line in UI.Split('\n', StringSplitOptions.RemoveEmptyEntries))
        {
            int depth = line.Length - line.TrimStart().Length;
            while (parents.Count > depth)
            {
                parents.Pop();
            }
            GameObject obj = Child(parents.Count == 0 ? canvas.transform : parents.Peek(), line.Trim().Split(' ')[0], true);
            Place(obj, line.Trim(), topY);
            if (depth == 0)
            {
                Bind(controller);
                controller = obj.AddComponent(Type.GetType(obj.name + ", Game"));
            }
            parents.Push(obj.transform);
        }
        Bind(controller);

        new GameObject("ReceiveEventManager").AddComponent<ReceiveEventManager>();
        RegisterAssets();
        return canvas;
    }

    private static GameObject Child(Transform parent, string name, bool rect)
    {
        GameObject obj = rect ? new GameObject(name, typeof(RectTransform)) : new GameObject(name);
        obj.transform.SetParent(parent, false);
        return obj;
    }

    private static void Place(GameObject obj, string line, float topY)
    {
        foreach (string word in line.Split(' '))
        {
            if (word == "-")
            {
                obj.SetActive(false);
            }
            else if (word.Contains(","))
            {
                string[] xy = word.Replace("T", topY.ToString(CultureInfo.InvariantCulture)).Split(',');
                obj.transform.localPosition = new Vector3(float.Parse(xy[0], CultureInfo.InvariantCulture), float.Parse(xy[1], CultureInfo.InvariantCulture), 0);
            }
        }
    }

    /// <summary>
    /// Sets each GameObject, component or GameObject[] field of the controller to the object of
    /// its subtree named as the field (an array to that object's children).
    /// </summary>
    private static void Bind(Component owner)
    {
        if (owner == null)
        {
            return;
        }
        foreach (FieldInfo field in owner.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly))
        {
            Transform found = Find(owner.transform, field.Name);
            if (found == null)
            {
                continue;
            }
            if (field.FieldType == typeof(GameObject[]))
            {
                GameObject[] items = new GameObject[found.childCount];
                for (int i = 0; i < items.Length; i++)
                {
                    items[i] = found.GetChild(i).gameObject;
                }
                field.SetValue(owner, items);
            }
            else if (field.FieldType == typeof(GameObject))
            {
                field.SetValue(owner, found.gameObject);
            }
            else if (typeof(Component).IsAssignableFrom(field.FieldType))
            {
                Component part = found.gameObject.GetComponent(field.FieldType) ?? found.gameObject.AddComponent(field.FieldType);
                if (part is Animation animation)
                {
                    foreach (KeyValuePair<string, float> clip in s_Clips)
                    {
                        AddClip(animation, clip.Key, clip.Value);
                    }
                }
                field.SetValue(owner, part);
            }
        }
    }

    private static Transform Find(Transform parent, string name)
    {
        for (int i = 0; i < parent.childCount; i++)
        {
            Transform child = parent.GetChild(i);
            Transform found = child.name == name ? child : Find(child, name);
            if (found != null)
            {
                return found;
            }
        }
        return null;
    }

    private static void AddClip(Animation animation, string name, float length)
    {
        // The clip's length is set directly here, unlike Unity, where AnimationClip.length is
        // read-only and follows from the clip's keyframes.
        animation.AddClip(new AnimationClip { name = name, length = length }, name);
    }

    private static Sprite Art(string name)
    {
        // A Sprite is made here with new and carries only a name, unlike Unity, where a sprite
        // comes from an imported asset or from Sprite.Create and holds a texture and a rectangle.
        return new Sprite { name = name };
    }

    private static SpriteRenderer Renderer(GameObject obj, string sprite)
    {
        SpriteRenderer renderer = obj.AddComponent<SpriteRenderer>();
        renderer.sprite = sprite == null ? null : Art(sprite);
        return renderer;
    }

    /// <summary>
    /// A flying item: a sprite that flies and a '+' shown on arrival.
    /// </summary>
    private static FlyAnimation Flyer(Transform parent, string name, float flyTime, float arriveTime)
    {
        GameObject obj = parent == null ? new GameObject(name) : Child(parent, name, false);
        FlyAnimation fly = obj.AddComponent<FlyAnimation>();
        fly.sprRenderer = Renderer(Child(obj.transform, "Sprite", false), null);
        fly.ArriveObj = Child(obj.transform, "ArriveObj", false);
        Renderer(fly.ArriveObj, "+");
        fly.FlyTime = flyTime;
        fly.PlayArriveTime = arriveTime;
        return fly;
    }

    private static void RegisterAssets()
    {
        GameObject map = new GameObject("TiledMap");
        foreach (string part in new[] { "MapBackGround", "Tileds", "Blockers" })
        {
            Child(map.transform, part, false);
        }
        Bind(map.AddComponent<TiledMapMono>());
        // Assets are registered in memory under GlobalResPath's paths, unlike Unity, whose
        // Resources class has no Register and loads assets only from Resources folders built into
        // the player.
        Resources.Register(GlobalResPath.TiledMapPath, map);

        GameObject tiled = new GameObject("NormalTiled", typeof(TiledMono));
        Renderer(tiled, ".");
        Resources.Register(GlobalResPath.TiledPath, tiled);

        GameObject block = new GameObject("BaseBlock");
        block.layer = LayerMask.NameToLayer("Block");
        block.AddComponent<BoxCollider2D>().size = new Vector2(Tiled.WIDTH, Tiled.HEIGHT);
        BlocerMono mono = block.AddComponent<BlocerMono>();
        mono.Icon = Renderer(Child(block.transform, "Icon", false), null);
        mono.Animation = block.AddComponent<Animation>();
        AddClip(mono.Animation, "Anim_reset", 0f);
        AddClip(mono.Animation, "Anim_Select", 3f);
        Resources.Register(GlobalResPath.BlockPath, block);

        Resources.Register(GlobalResPath.BlockDestroyPath, new GameObject("BaseBlockDestroy"));
        GameObject redPacket = new GameObject("RedPacket");
        Renderer(redPacket, "R");
        Resources.Register(GlobalResPath.RedPacketPath, redPacket);
        Resources.Register(GlobalResPath.FlyCorePath, Flyer(null, "FlyCore", 0.5f, 0.2f).gameObject);

        GameObject coins = new GameObject("FlyCoin");
        FlyCoins flyCoins = coins.AddComponent<FlyCoins>();
        flyCoins.Animation = coins.AddComponent<Animation>();
        AddClip(flyCoins.Animation, "Anim_FlyCoin", 0.5f);
        flyCoins.CoinObjs = new FlyCoins.FlyCoinsData[5];
        for (int i = 0; i < flyCoins.CoinObjs.Length; i++)
        {
            FlyAnimation coin = Flyer(coins.transform, "Coin" + i, 0.4f, 0.2f);
            flyCoins.CoinObjs[i] = new FlyCoins.FlyCoinsData { obj = coin.gameObject, sprRenderer = coin.sprRenderer };
        }
        Resources.Register(GlobalResPath.FlyCoinPath, coins);

        // The asset is made with new, unlike Unity, which expects ScriptableObject.CreateInstance
        // and warns when a ScriptableObject is constructed directly.
        IconScriptable icons = new IconScriptable { name = "icons" };
        string[] iconNames = { "1", "2", "3", "4", "5", "Score", "Coin", "RedPacket" };
        for (int i = 0; i < iconNames.Length; i++)
        {
            icons.data.Add(new IconScriptableData { id = i + 1, icon = Art(iconNames[i]) });
        }
        Resources.Register(GlobalResPath.IconsPath, icons);

        AudioScriptable audios = new AudioScriptable { name = "audios" };
        foreach (ENSound id in Enum.GetValues(typeof(ENSound)))
        {
            // Each AudioClip is made with new and holds only a name, unlike Unity, where clips
            // come from imported audio or AudioClip.Create.
            audios.AllAudioDatas.Add(new AudioScriptableData { id = (int)id, Volume = 1f, Clip = new AudioClip { name = id.ToString().Substring(2).ToLowerInvariant() } });
        }
        Resources.Register(GlobalResPath.AudiosPath, audios);
    }
}
