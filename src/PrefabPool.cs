/*
 * Keeps a stock of inactive copies of one prefab under its own GameObject, so callers can take and
 * return instances without instantiating and destroying them each time. Create adds the component,
 * and its Awake registers the pool with PrefabPoolRoot. Create then calls Init, which fills the
 * queue with maxNum inactive instances. GetObject dequeues and activates a stored copy, or
 * instantiates a new one with an error log when the queue is empty. ReleaseObject puts the object
 * back under the pool and queues it while fewer than max_ are stored, and destroys it otherwise.
 * Pooled objects can react through the PoolInit and PoolDestroy messages.
 */
using UnityEngine;
using System.Collections.Generic;

public class PrefabPool : MonoBehaviour {

/// <summary>
/// The pool never checks for this interface. It calls these methods by name through SendMessage,
/// with no receiver required.
/// </summary>
public interface IPoolInit {
    void PoolInit();
    void PoolDestroy();
}

//---------------------------------------------
// メンバ変数
//---------------------------------------------
private GameObject	prefab_;
/// <summary>
/// Created only in Init, so only a pool built through Create has a queue.
/// </summary>
private Queue<GameObject> queue_;
private int max_;

//---------------------------------------------
// Unity標準関数
//---------------------------------------------

/// Awake関数
void Awake() {

    // 親プール配下に登録
    PrefabPoolRoot.AddPool(this);
}

/// Destroy関数
void OnDestroy() {

    // 開放処理
    prefab_ = null;
    // The stored objects are children of the pool, so Unity destroys them along with it. Clearing
    // only drops the references.
    queue_.Clear();

    // 親プールから登録解除
    PrefabPoolRoot.RemovePool(this);
}

//---------------------------------------------
// アクセッサ
//---------------------------------------------

/// 残存オブジェクト数
public int ObjectNum { get { return queue_.Count; } }


//---------------------------------------------
// インターフェイス関数
//---------------------------------------------
/// <summary>
/// オブジェクト取得処理
/// </summary>
/// <returns>オブジェクト</returns>
public GameObject GetObject() {	

    // 格納オブジェクトがあるか
    GameObject gm;
    // When the queue is empty, an extra instance is instantiated. It counts against max_ only when
    // it is released.
    if (queue_.Count > 0) {

        gm = queue_.Dequeue();

        // アクティブ化
        SetActiveRecursively(gm, true);
    }
    else {
        Debug.LogError("Instance Empty. "+prefab_.name);
        gm = Instantiate(prefab_) as GameObject;
    }


    // 取得コールバック イベント 
    gm.SendMessage("PoolInit", SendMessageOptions.DontRequireReceiver);

    // Hierarchy を解除して返す
    gm.transform.SetParent(null);

    // The object is returned active and at the scene root, with nothing tying it back to the pool.
    return gm;
}

/// <summary>
/// オブジェクト解放処理
/// </summary>
/// <param name="gm"></param>
public void ReleaseObject(GameObject gm) {

    // 自身の Hierarchy 内に戻す
    gm.transform.SetParent(transform);

    // 余裕がある
    if (queue_.Count < max_) {

        // 解放コールバック イベント
        gm.SendMessage("PoolDestroy", SendMessageOptions.DontRequireReceiver);

        // 非アクティブ化
        SetActiveRecursively(gm, false);

        // 格納
        queue_.Enqueue(gm);
    }
    // もう持ち切れない
    else {
        // The queue already holds max_ objects, so this one is destroyed. For example, with max_ 5
        // and 5 stored, the sixth object released is destroyed.
        Destroy(gm);
    }
}

//---------------------------------------------
// 共有インスタンス
//---------------------------------------------
/// <summary>
/// プール生成と即時初期化
/// </summary>
/// <returns>プール</returns>
static public PrefabPool Create(
    GameObject prefab, int maxNum, Transform parent = null
    ) {
    // プール生成
    var pool = new GameObject(typeof(PrefabPool).Name + "_" + prefab.name).
      AddComponent<PrefabPool>();
    // Awake has already run inside AddComponent, so the pool is parented under PrefabPoolRoot
    // before it is filled.
    pool.Init(prefab, maxNum);

    // Hierarchy の調整と初期化
    var trans = pool.transform;
    // Giving a parent moves the pool out from under PrefabPoolRoot. Without one it stays under the
    // root.
    if (parent != null) { trans.parent = parent; }
    trans.localPosition = Vector3.zero;
    trans.localRotation = Quaternion.identity;

    return pool;
}

//---------------------------------------------
// 内部処理
//---------------------------------------------
/// <summary>
/// プールの初期化
/// </summary>
/// <param name="prefab"></param>
/// <param name="maxNum"></param>
private void Init(GameObject prefab, int maxNum) {

    // 変数の初期化
    prefab_ = prefab;
    queue_ = new Queue<GameObject>();
    max_ = maxNum;

    // 引数の maxNum分格納する
    int copyNum = maxNum;
    // Runs exactly maxNum times. A zero or negative maxNum stores nothing, and every later release
    // is then destroyed.
    while (copyNum-- > 0) {

        // 生成
        GameObject gm = Instantiate(prefab) as GameObject;
        // Hierarchyの調整と初期化
        var trans = gm.transform;
        // SetParent keeps the world position, so the local position and rotation are reset right
        // after.
        trans.SetParent(transform);
        trans.localPosition = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        // 非アクティブ化
        SetActiveRecursively(gm, false);

        // キューに登録
        queue_.Enqueue(gm);
    }
}

/// <summary>
/// 全アクティブ状態調整
/// </summary>
/// <param name="gm"></param>
/// <param name="bActive"></param>
private void SetActiveRecursively(GameObject gm, bool bActive) {

    // Only the root's own active flag is set. Its children follow through activeInHierarchy.
    gm.SetActive(bActive);

}

}//------------------------ class end
