/*
 * Turns fixed folder paths plus a name or index into Unity Resources loads for the game's prefabs,
 * skins, interface sprites and sound clips. Prefab getters clone the loaded asset with
 * Instantiate, so each call yields a new scene object that the caller owns; EffectPool gets its
 * line and gold effects this way. Texture, Sprite and AudioClip getters return the loaded asset
 * itself without cloning. Indexed getters append the number to a path prefix, so GetBallTexture(3)
 * loads "Skins/Balls/Normal/3".
 */
using UnityEngine;

/// <summary>
/// 资源管理器（资源加载）
/// </summary>
public class ResourceManager//单例
{
    //小球预设名字
    readonly string ballPrefab = "Prefabs/Ball";
    //路预设名字
    readonly string roadPrefab = "Prefabs/Level/";
    //排行榜预设名字
    readonly string rankItemPrefab = "Prefabs/RankItem";
    //连线特效
    readonly string linePrefab = "Prefabs/Line"; //线特效的预设名字
    /// <summary>
    /// Unlike the other prefabs, this one sits under the Particle folder.
    /// </summary>
    readonly string goldEffectPrefab = "Particle/Prefabs/Gold";
    //小球皮肤文件夹
    readonly string ballSkin = "Skins/Balls/Normal/";
    //小球皮肤灰色文件夹
    readonly string ballDimSkin = "Skins/Balls/Dim/";
    //路皮肤文件夹
    readonly string roadSkin = "Skins/Roads/";
    //背景皮肤文件夹
    readonly string bgSkin = "Skins/Bgs/";
    //小球选择皮肤文件夹
    readonly string ballSelectSkin = "Textures/BallSkins/";
    //震动背景路径
    readonly string shakeBg = "UI/Main/shake_";
    //音频背景设置路径
    readonly string musicBg = "UI/Main/music_";

    //游戏场景排行榜背景
    readonly string rankPlayer = "UI/Game/RankMy_bg";

    /// <summary>
    /// Row background used in the game scene for entries other than the player, paired with
    /// rankPlayer.
    /// </summary>
    readonly string rankAier = "UI/Game/RankNo_bg";

    /// <summary>
    /// This prefix and the two below get a rank index appended, so index 2 gives
    /// "UI/GameSuccess/RankMy_2".
    /// </summary>
    readonly string rankSuccessMyItem = "UI/GameSuccess/RankMy_";

    readonly string rankSuccessAiItem = "UI/GameSuccess/RankNo_";

    readonly string rankItemExtra = "UI/GameSuccess/rankTxt_";

    /// <summary>
    /// Public, so instances other than Instance can be built; they hold only the same fixed paths.
    /// </summary>
    public ResourceManager() { }

    
    private static ResourceManager _instance = null;
    public static ResourceManager Instance//属性，单例核心，不是外部赋值（不是外部赋值）
    {
        get
        {
            if (_instance == null)
            {
                _instance = new ResourceManager();
            }
            return _instance;
        }
    }

  
    /// <summary>
    /// 根据名字加载预设
    /// </summary>
    /// <param name="resName">资源名字</param>
    private GameObject GetGameObject(string resName)
    {
        // Paths are relative to a Resources folder and carry no file extension. A missing asset
        // gives null, which Instantiate in the prefab getters rejects with an exception.
        return Resources.Load<GameObject>(resName);
    }

    /// <summary>
    /// 返回小球预设
    /// </summary>
    public GameObject GetBallPrefab()
    {
        // A new clone is made on every call, and the loaded prefab itself stays untouched.
        return GameObject.Instantiate(GetGameObject(ballPrefab));//Instantiate:实例化，克隆资源
    }

    /// <summary>
    /// 根据关卡数获取不同的路预设
    /// </summary>
    /// <param name="name"> 路预设的名字</param>
    /// <returns></returns>
    public GameObject GetRoadByLv(string name)//返回具体的关卡对象预设
    {
        // The level name is appended to the folder, so "5" loads "Prefabs/Level/5".
        return GameObject.Instantiate(GetGameObject(roadPrefab + name));
    }

    /**
     * 返回排行榜预设实例
     */
    public GameObject GetRankItemPrefab()
    {
        return GameObject.Instantiate(GetGameObject(rankItemPrefab));
    }

    /*
     * 返回线特效的预设实例
     */
    public GameObject GetLineEffectPrefab()
    {
        return GameObject.Instantiate(GetGameObject(linePrefab));
    }

    public GameObject GetGoldEffectPrefab()
    {
        return GameObject.Instantiate(GetGameObject(goldEffectPrefab));
    }

    /// <summary>
    /// 根据皮肤返回正常状态小球的资源
    /// </summary>
    /// <param name="index">第几个皮肤</param>
    /// <returns></returns>
    public Texture GetBallTexture(int index)
    {
        return Resources.Load<Texture>(ballSkin + index);//加载资源
    }

    /// <summary>
    /// 根据皮肤返回灰色小球的资源
    /// </summary>
    /// <param name="index">第几个皮肤</param>
    /// <returns></returns>
    public Texture GetBallDimTexture(int index)
    {
        return Resources.Load<Texture>(ballDimSkin + index);
    }
    /// <summary>
    /// 返回路的资源
    /// </summary>
    /// <param name="skin">具体的路由皮肤</param>
    /// <returns></returns>
    public Texture GetRoadTexture(string skin)
    {
        return Resources.Load<Texture>(roadSkin + skin);
    }

    /// <summary>
    /// 返回小球选择器的资源
    /// </summary>
    /// <param name="index">小球的索引</param>
    /// <returns></returns>
    public Texture GetBallSelectSkinTexture(int index)
    {
        return Resources.Load<Texture>(ballSelectSkin + index);
    }

    /// <summary>
    /// Looks up by name rather than index, appending it to the background folder.
    /// </summary>
    public Sprite GetBgSprite(string name)
    {
        return Resources.Load<Sprite>(bgSkin + name);
    }



    /// <summary>
    /// 返回震动背景资源
    /// </summary>
    public Sprite GetShakeBg(int index)
    {
        // The index picks among numbered sprites, such as "UI/Main/shake_0" for 0.
        return Resources.Load<Sprite>(shakeBg + index);
    }
    /// <summary>
    /// 返回声音
    /// </summary>
    public Sprite GetSoundBg(int index)
    {
        return Resources.Load<Sprite>(musicBg + index);
    }

    /**
     * 游戏场景排行榜背景
     */
    public Sprite GetGameRankPlayerBg()
    {
        return Resources.Load<Sprite>(rankPlayer);
    }

    public Sprite GetGameRankAIerBg()
    {
        return Resources.Load<Sprite>(rankAier);
    }

    /**
     * 获取lv排名结算面板的小图标
     */
    public Sprite GetRankMyItem(int index)
    {
        return Resources.Load<Sprite>(rankSuccessMyItem + index);
    }

    public Sprite GetRankAiItem(int index)
    {
        return Resources.Load<Sprite>(rankSuccessAiItem + index);
    }

    /**
     * 获取结算面板排名的额外较差图标
     */
    public Sprite GetRankItemExtra(int index)
    {
        return Resources.Load<Sprite>(rankItemExtra + index);
    }

    /**
     * 获取音效片段
     */
    public AudioClip GetSoundClip(string name)
    {
        // Clip names come from ResName and are looked up in the sound folder; this prefix is
        // written inline rather than kept in a field.
        return Resources.Load<AudioClip>("sound/" + name);
    }

}
