/*
 * Copies a chosen subset of this component's serialized values into Unity's global RenderSettings.
 * The useVariables bit mask selects which settings are written, and SetVariables tests each flag
 * separately, so settings left unselected keep whatever value they already had. SetVariables runs
 * once whenever OnResume is invoked, and also on every Update while alwaysUpdate is on. Because of
 * ExecuteInEditMode, that Update path also runs in the editor.
 */
using System;

using UnityEngine;

#region 【独自】他のレベルのRenderSettingsを適応する
/// <summary>
/// レベルの RenderSettings を Runtime で書き換える
/// </summary>
[ExecuteInEditMode]
[AddComponentMenu("FU2/Scene/Override Render Settings")]
public class OverrideRenderSettings : FU2Behaviour {
    /// <summary>
    /// Each member is a distinct power of two, so members can be combined in useVariables. For
    /// example, Fog | FogColor = 0x03 makes SetVariables write both fog and fogColor. A new member
    /// needs the next free bit (0x400) and its own branch in SetVariables.
    /// </summary>
    public enum RenderSettingsVariables {
        /// <summary>
        /// フォグの有無
        /// </summary>
        [DisplayName("Fog")]
        Fog = 0x01,
        /// <summary>
        /// フォグの色
        /// </summary>
        [DisplayName("Fog Color")]
        FogColor = 0x02,
        /// <summary>
        /// フォグのモード
        /// </summary>
        [DisplayName("Fog Mode")]
        FogMode = 0x04,
        /// <summary>
        /// Exponential および ExponentialSquared フォグのフォグ濃度
        /// </summary>
        [DisplayName("Fog Density")]
        FogDesity = 0x08,
        /// <summary>
        /// Linear フォグの終了距離
        /// </summary>
        [DisplayName("Linear Fog End")]
        FogEndDistance = 0x10,
        /// <summary>
        /// Linear フォグの開始距離
        /// </summary>
        [DisplayName("Linear Fog Start")]
        FogStartDistance = 0x20,
        /// <summary>
        /// シーン中の間接光の色
        /// </summary>
        [DisplayName("Ambient Light")]
        AmbientLight = 0x40,
        /// <summary>
        /// .Skybox のマテリアル
        /// </summary>
        [DisplayName("Skybox Material")]
        Skybox = 0x80,
        /// <summary>
        /// .Halo effect の強度
        /// </summary>
        [DisplayName("Halo Strength")]
        HaloStrength = 0x100,
        /// <summary>
        /// Flare effects の強度
        /// </summary>
        [DisplayName("Flare Strength")]
        FlareStrength = 0x200,
    }

    /// <summary>
    /// When true, the selected values are pushed every frame, so animated field values reach
    /// RenderSettings. When false, they are pushed only on OnResume.
    /// </summary>
    [DisplayName("常に更新する")]
    [Tooltip("アニメーションさせるような場合のみONにしてください。")]
    [SerializeField]
    private bool alwaysUpdate = false;

    /// <summary>
    /// The default is Nothing, so no RenderSettings value is touched until flags are chosen in the
    /// inspector.
    /// </summary>
    [DisplayName("使用する変数")]
    [SerializeField]
    private RenderSettingsVariables useVariables = EnumMask<RenderSettingsVariables>.Nothing;

    /// <summary>
    /// Each field from here down takes effect only when its matching flag is set in useVariables.
    /// ShowIfProperty shows it in the inspector only then.
    /// </summary>
    [ShowIfProperty("useVariables", RenderSettingsVariables.Fog)]
    [DisplayName("Fog")]
    [SerializeField]
    private bool fog = false;
    [ShowIfProperty("useVariables", RenderSettingsVariables.FogColor)]
    [DisplayName("FogColor")]
    [SerializeField]
    private Color fogColor = Color.white;

    [DisplayName("FogMode")]
    [SerializeField]
    [ShowIfProperty("useVariables", RenderSettingsVariables.FogMode)]
    private FogMode fogMode = FogMode.ExponentialSquared;
    [ShowIfProperty("useVariables", RenderSettingsVariables.FogDesity)]
    [DisplayName("FogDesity")]
    [SerializeField]
    private float fogDesity = 0.01f;
    [ShowIfProperty("useVariables", RenderSettingsVariables.FogEndDistance)]
    [DisplayName("Linear Fog End")]
    [SerializeField]
    private float fogEndDistance = 300.0f;

    [DisplayName("Linear Fog Start")]
    [SerializeField]
    [ShowIfProperty("useVariables", RenderSettingsVariables.FogStartDistance)]
    private float fogStartDistance = 0.0f;
    [ShowIfProperty("useVariables", RenderSettingsVariables.AmbientLight)]
    [DisplayName("Ambient Light")]
    [SerializeField]
    private Color ambientLight = Color.white;

    [DisplayName("Flare Strength")]
    [SerializeField]
    [ShowIfProperty("useVariables", RenderSettingsVariables.FlareStrength)]
    private float flareStrength = 1.0f;
    [ShowIfProperty("useVariables", RenderSettingsVariables.HaloStrength)]
    [DisplayName("Halo Strength")]
    [SerializeField]
    private float haloStrength = 0.5f;

    /// <summary>
    /// If the Skybox flag is set while this is still null, SetVariables assigns null to
    /// RenderSettings.skybox.
    /// </summary>
    [DisplayName("Skybox Material")]
    [ShowIfProperty("useVariables", RenderSettingsVariables.Skybox)]
    [SerializeField]
    private Material skybox = null;

    /// <summary>
    /// Applies the selected values once per resume, which covers the non-animated case where
    /// alwaysUpdate is off.
    /// </summary>
    protected override void OnResume() {
        SetVariables();
    }

    void Update() {
        if (alwaysUpdate)
            SetVariables();
    }

    /// <summary>
    /// The writes do not depend on each other, so their order does not matter. A flag that is not
    /// set leaves that RenderSettings value exactly as the scene or another component left it.
    /// </summary>
    void SetVariables() {
        if (useVariables.Contains(RenderSettingsVariables.Fog))
            RenderSettings.fog = fog;

        if (useVariables.Contains(RenderSettingsVariables.FogColor))
            RenderSettings.fogColor = fogColor;

        if (useVariables.Contains(RenderSettingsVariables.FogMode))
            RenderSettings.fogMode = fogMode;

        if (useVariables.Contains(RenderSettingsVariables.FogDesity))
            RenderSettings.fogDensity = fogDesity;

        if (useVariables.Contains(RenderSettingsVariables.FogStartDistance))
            RenderSettings.fogStartDistance = fogStartDistance;

        if (useVariables.Contains(RenderSettingsVariables.FogEndDistance))
            RenderSettings.fogEndDistance = fogEndDistance;

        if (useVariables.Contains(RenderSettingsVariables.AmbientLight))
            RenderSettings.ambientLight = ambientLight;

        if (useVariables.Contains(RenderSettingsVariables.Skybox))
            RenderSettings.skybox = skybox;

        if (useVariables.Contains(RenderSettingsVariables.FlareStrength))
            RenderSettings.flareStrength = flareStrength;

        if (useVariables.Contains(RenderSettingsVariables.HaloStrength))
            RenderSettings.haloStrength = haloStrength;
    }
}
#endregion
