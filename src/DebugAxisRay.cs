/*
 * Draws one axis of the parent object as a two-point LineRenderer that is rebuilt every frame. The
 * line starts at the object's world position, runs along forward, up or right for length_, and its
 * width is worked out from the main camera so it keeps a constant on-screen pixel thickness. Init
 * must be called right after AddComponent, because it creates the LineRenderer that UpdateLine
 * uses. A static flag shared by all instances decides whether the line direction is stretched by
 * the accumulated hierarchy scale, and changing IsScale_ on one instance spreads to the others on
 * their next Update.
 */
using UnityEngine;

public class DebugAxisRay : MonoBehaviour {

//---------------------------------------------
// メンバ変数
//---------------------------------------------
private LineRenderer lineRenderer_;		    // ラインレンダラー				
/// <summary>
/// Expected to be "forward", "up" or "right". Any other string makes UpdateLine draw along
/// Vector3.one.
/// </summary>
private string direction_;			        // 軸

// シリアライズ変数
[SerializeField]
private float length_;						// 距離
[SerializeField]
private float width_;						// 太さ

/// <summary>
/// Holds the value of IsScale_ seen on the last frame, so UpdateFlag can tell when the serialized
/// toggle was edited.
/// </summary>
private bool IsNowScale_;
[SerializeField]
private bool IsScale_;

// 全体制御フラグ
private static bool IsScale_g = false;

/// <summary>
/// Each new instance starts from the shared flag, so axes created later match the current global
/// setting.
/// </summary>
void Awake() {
    // スケール制御フラグ
    IsNowScale_ = IsScale_ = IsScale_g;
}

//---------------------------------------------
// 利用関数
//---------------------------------------------
// 初期化
public void Init(string dir, Color color, float length, float width) {

    // Line Rendererの追加と基本設定
    lineRenderer_ = gameObject.AddComponent<LineRenderer>();
    // Every Init creates its own Material from a shader looked up by name; OnDestroy destroys it.
    lineRenderer_.material = new Material(Shader.Find("Mobile/Particles/Additive"));
    lineRenderer_.SetColors(color, color);

    // 軸の登録
    direction_ = dir;

    // 基本データ設定
    length_ = length;
    width_ = width;
}

// 破棄
void OnDestroy() {
    // The Material that Init made goes with the axis.
    if (lineRenderer_) {
        Destroy(lineRenderer_.material);
    }
}

//---------------------------------------------
// 内部関数
//---------------------------------------------
/// <summary>
/// スクリーン上の画素の縦幅を求める
/// </summary>
/// <param name="camera"></param>
/// <param name="dist"></param>
/// <returns></returns>
static private float CalcPixelHeightAtDist(Camera camera, float dist) {

    // Unity's bool conversion is false for a missing or destroyed camera, and then the width
    // becomes 0.
    if (!camera) {
        return 0.0f;
    }

    // Math.Tan に渡すラジアンは fieldOfView の半分の値
    float screenHeight = 2.0f * dist * Mathf.Tan(camera.fieldOfView * 0.5f * Mathf.Deg2Rad);
    // World units per screen pixel at distance dist. For example, with a fieldOfView of 60, dist
    // 10 and pixelHeight 1080, screenHeight = 2 * 10 * tan(30°) ≈ 11.55, which gives ≈ 0.0107 per
    // pixel. A width_ of 2 then means about 0.021 world units, so width_ is measured in pixels.
    return screenHeight / camera.pixelHeight;
}

// ラインの表示設定
private void Start () {
    // The local transform is zeroed so the axis starts at the parent's origin, with the parent's
    // orientation and with no extra scale.
    transform.localPosition = Vector3.zero;
    transform.localRotation = Quaternion.identity;
    transform.localScale = Vector3.one;
}

// 更新
void Update () {

    // 拡縮に伴うスケール制御の有無
    UpdateFlag();

    // 更新処理
    UpdateLine();

}
// フラグの更新処理
private void UpdateFlag() {

    // Scale フラグの更新
    if(IsNowScale_ != IsScale_) {

        // This instance's toggle was edited, so its value becomes the shared one.
        IsNowScale_ = IsScale_g = IsScale_;
    }
    // 通常時は初期値状態
    else {

        // Nothing changed here, so the shared value is copied in. This is how an edit made on
        // another instance reaches this one.
        IsNowScale_ = IsScale_ = IsScale_g;
    }
}

// 軸の表示
private void UpdateLine() {

    // 始点の設定
    Vector3 start = transform.position;

    // 軸線の長さの求める
    Vector3 direction, end;
    switch(direction_) {

        //---------------------------------------------
        // 前方向
        //---------------------------------------------
        case "forward":
            direction = transform.forward;
            break;

        //---------------------------------------------
        // 上方向
        //---------------------------------------------
        case "up":
            direction = transform.up;
            break;

        //---------------------------------------------
        // 右方向
        //---------------------------------------------
        case "right":
            direction = transform.right;
            break;
        
        //---------------------------------------------
        // 未定義
        //---------------------------------------------
        default:
            // Vector3.one has length about 1.732, so an unknown axis name draws a longer diagonal
            // line.
            direction = Vector3.one;
            break;
    }

    // スケール制御の有無
    if (IsScale_) {
        // スケールの設定
        direction.Scale(CalcGlobalScaling(transform));
    }
    // The transform axes have unit length, so without scaling the line is exactly length_ world
    // units long.
    end = start + direction * length_;

    Camera cam = Camera.main;

    lineRenderer_.SetPosition(0, start);
    lineRenderer_.SetPosition(1, end);
    // Each end gets its own width from its own distance to the camera, so the line tapers in world
    // space and keeps the same pixel thickness along its length.
    lineRenderer_.SetWidth(
      CalcPixelHeightAtDist(
        cam,
        (start - (cam ? cam.transform.position : Vector3.zero)).magnitude
        ) * width_, 
      CalcPixelHeightAtDist(
        cam,
        (end - (cam ? cam.transform.position : Vector3.zero)).magnitude
        ) * width_
    );

}
/// <summary>
/// 階層ごとのスケールを
/// すべて掛け合わせたものを返す。
/// </summary>
/// <returns></returns>
static private Vector3 CalcGlobalScaling(Transform trs) {
    // Multiplies localScale component by component up the parent chain, ignoring rotation. For
    // example, (1,2,1) under a parent of (3,1,1) gives (3,2,1).
    Vector3 scale = trs.localScale;
    for (Transform parent = trs.parent; parent != null; parent = parent.parent) {
        scale.Scale(parent.localScale);
    }
    return scale;
}


}//------------------------ class end
