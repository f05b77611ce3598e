using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// 设置光照贴图
/// </summary>
public class SetLightMap : MonoBehaviour {
    /// <summary>
    /// 灯光贴图
    /// </summary>
    [SerializeField]
    public List<Texture2D> list_lightmap;
    /// <summary>
    /// 第几套灯光贴图
    /// </summary>
    public int lightMapIdx = 0;

    [SerializeField]
    public Texture2D _lightmap;

    void Awake()
    {
        // A directly assigned texture wins over the list; lightMapIdx is used only when _lightmap
        // is not set.
        if (_lightmap != null)
        {
           SetCurLightMap( _lightmap);
        }
        else
        {
            SetCurLightMap(lightMapIdx);
        }
    }

	// Update is called once per frame
	void Update () 
    {	
	}
    /// <summary>
    /// 根据下标切换
    /// </summary>
    /// <param name="_idx"></param>
    void SetCurLightMap(int _idx)
    {
        // _idx picks one map of the list; _idx 0 uses the first.
        if (list_lightmap == null || list_lightmap.Count <= 0 || _idx >= list_lightmap.Count)
        {
            return;
        }
        // Fog is on for list lightmaps and off for a single directly assigned texture.
        RenderSettings.fog = true;
        LightmapData[] lightmaps = new LightmapData[1];
        for (int i = 0; i < lightmaps.Length; i++)
        {
            LightmapData data=new LightmapData();
          
            data.lightmapFar = list_lightmap[_idx];
            lightmaps[i] = data;
        }
        LightmapSettings.lightmaps = lightmaps;
    }
    /// <summary>
    /// 直接赋值
    /// </summary>
    /// <param name="map"></param>
    void SetCurLightMap( Texture2D map)
    {
        if (map == null)
        {
            return;
        }
        RenderSettings.fog = false;
        LightmapData[] lightmaps = new LightmapData[1];
        for (int i = 0; i < lightmaps.Length; i++)
        {
            LightmapData data = new LightmapData();

            data.lightmapFar = map;
            lightmaps[i] = data;
        }
        LightmapSettings.lightmaps = lightmaps;
    }
}
