/*
 * A single GameObject created on demand to hold every PrefabPool under it, kept across scene loads
 * and placed at (0,0,10000). AddPool creates it on the first registration. RemovePool destroys it
 * and clears the singleton once the last pool leaves, so the next AddPool builds a new one. Awake
 * runs inside AddComponent, so poolList_ exists before addPool is first called.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabPoolRoot : MonoBehaviour {

//---------------------------------------------
// シングルトン
//---------------------------------------------
private static PrefabPoolRoot instance_g = null;
private static readonly Vector3 invisiblePosition_g = 
  new Vector3(0, 0, 10000);   // 不可視位置

/// <summary>
/// プールを登録する
/// </summary>
/// <param name="pool">プール</param>
public static void AddPool(PrefabPool pool) {    

    PrefabPoolRoot poolRoot;

    // シングルトン未作成
    if (instance_g == null) {

        // プレハブ生成とシングルトン化
        instance_g = poolRoot = new GameObject(typeof(PrefabPoolRoot).Name).
          AddComponent<PrefabPoolRoot>();
        // Because the pools are children of the root, they also survive scene loads.
        DontDestroyOnLoad(poolRoot.gameObject);

        // Transformの初期化
        var trans = poolRoot.transform;
        trans.localPosition = invisiblePosition_g;
        trans.localRotation = Quaternion.identity;
    }
    // シングルトン生成済み
    else {

        poolRoot = instance_g;
    }

    // 登録
    poolRoot.addPool(pool);
}

/// <summary>
/// プールを解除する
/// </summary>
/// <param name="pool">プール</param>
public static void RemovePool(PrefabPool pool) {

    // 未作成ならば処理しない
    if (instance_g != null) {

        // 登録数がゼロならば破棄
        if (instance_g.removePool(pool) <= 0) {

            // Destroy takes effect at the end of the frame, but instance_g is cleared at once, so
            // an AddPool later in the same frame builds a new root.
            Destroy(instance_g.gameObject);
            instance_g = null;
        }
    }		
}

//---------------------------------------------
// 内部処理
//---------------------------------------------
/// <summary>
/// 指定プールの登録
/// </summary>
/// <param name="pool"></param>
public void addPool(PrefabPool pool) {

    // リストへの追加と Hierarchy の所属親変更
    poolList_.Add(pool);
    // Setting parent keeps world positions, so each pool's world position is unchanged when it
    // moves under the root.
    pool.transform.parent = transform;

}

/// <summary>
/// 指定プールの解除
/// </summary>
/// <param name="pool"></param>
/// <returns></returns>
public int removePool(PrefabPool pool) {

    // リスト解除するのみ
    poolList_.Remove(pool);

    // リストの残数を返す
    return poolList_.Count;
}

//---------------------------------------------
// メンバ変数
//---------------------------------------------
private List<PrefabPool> poolList_;		// 管理プールのリスト

//---------------------------------------------
// Unity標準関数
//---------------------------------------------
void Awake() {

    poolList_ = new List<PrefabPool>();
}

}//------------------------- class end
