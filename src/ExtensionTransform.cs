/*
 * Extension methods on Transform that set or offset single parts of the world position, local
 * position and local scale. Vector3 is a struct, so each one copies the property, changes the copy
 * and assigns it back. The per-axis setters for world position return the old value of that axis.
 * ResetTransformation mixes world position with local rotation and scale.
 */
using UnityEngine;

public static class ExtensionTransform {
       
    static public void SetPosition(this Transform trans, float x, float y, float z) {

        Vector3 n = trans.position;
        n.Set(x, y, z);
        trans.position = n;
    }

    static public void SetPosition(this Transform trans, Vector3 v) {

        // Plain assignment, the same as setting position directly.
        trans.position = v;
    }

    static public float SetPositionX(this Transform trans, float value) {

        Vector3 n = trans.position;
        // Returns the old value. For example, position (1,2,3) with SetPositionX(5) becomes
        // (5,2,3) and returns 1.
        float bk = n.x;
        n.x = value;
        trans.position = n;
        return bk;
    }

    static public float SetPositionY(this Transform trans, float value) {

        Vector3 n = trans.position;
        float bk = n.y;
        n.y = value;
        trans.position = n;
        return bk;
    }

    static public float SetPositionZ(this Transform trans, float value) {

        Vector3 n = trans.position;
        float bk = n.z;
        n.z = value;
        trans.position = n;
        return bk;
    }

    /// <summary>
    /// The offset is in world space. For example, (1,2,3) plus (0,1,0) gives (1,3,3).
    /// </summary>
    static public void AddPosition(this Transform trans, float x, float y, float z) {

        Vector3 pos = trans.position;
        pos.Set(pos.x + x, pos.y + y, pos.z + z);
        trans.position = pos;
    }

    static public void AddPositionX(this Transform trans, float value) {

        // Changes only the world x, keeping y and z.
        Vector3 n = trans.position;
        n.x += value;
        trans.position = n;
    }

    static public void AddPositionY(this Transform trans, float value) {

        Vector3 n = trans.position;
        n.y += value;
        trans.position = n;
    }

    static public void AddPositionZ(this Transform trans, float value) {

        Vector3 n = trans.position;
        n.z += value;
        trans.position = n;
    }

    /// <summary>
    /// The offset is relative to the parent, so the world movement depends on the parent's rotation
    /// and scale.
    /// </summary>
    static public void AddLocalPosition(this Transform trans, float x, float y, float z) {

        Vector3 lPos = trans.localPosition;
        lPos.Set(lPos.x + x, lPos.y + y, lPos.z + z);
        trans.localPosition = lPos;
    }

    static public void AddLocalPositionX(this Transform trans, float value) {

        // Changes only the local x, keeping y and z.
        Vector3 n = trans.localPosition;
        n.x += value;
        trans.localPosition = n;
    }

    static public void AddLocalPositionY(this Transform trans, float value) {

        Vector3 n = trans.localPosition;
        n.y += value;
        trans.localPosition = n;
    }

    static public void AddLocalPositionZ(this Transform trans, float value) {

        Vector3 n = trans.localPosition;
        n.z += value;
        trans.localPosition = n;
    }

    /// <summary>
    /// All three components are overwritten.
    /// </summary>
    static public void SetLocalPosition(this Transform trans, float x, float y, float z) {

        Vector3 n = trans.localPosition;
        n.Set(x, y, z);
        trans.localPosition = n;
    }

    static public void SetLocalPosition(this Transform trans, Vector3 v) {

        trans.localPosition = v;
    }

    static public void SetLocalPositionX(this Transform trans, float value) {

        Vector3 n = trans.localPosition;
        n.x = value;
        trans.localPosition = n;
    }

    static public void SetLocalPositionY(this Transform trans, float value) {

        Vector3 n = trans.localPosition;
        n.y = value;
        trans.localPosition = n;
    }

    static public void SetLocalPositionZ(this Transform trans, float value) {

        Vector3 n = trans.localPosition;
        n.z = value;
        trans.localPosition = n;
    }

    static public void SetLocalScale(this Transform trans, float x, float y, float z) {

        Vector3 n = trans.localScale;
        n.Set(x, y, z);
        trans.localScale = n;
    }

    /// <summary>
    /// Uniform scale: SetLocalScale(2) gives (2,2,2).
    /// </summary>
    static public void SetLocalScale(this Transform trans, float scl) {

        Vector3 n = trans.localScale;
        n.Set(scl, scl, scl);
        trans.localScale = n;
    }

    static public void SetLocalScale(this Transform trans, Vector3 v) {

        trans.localScale = v;
    }

    static public void SetLocalScaleX(this Transform trans, float value) {


        // Changes only x, keeping the y and z scale.
        Vector3 n = trans.localScale;
        n.x = value;
        trans.localScale = n;
    }

    static public void SetLocalScaleY(this Transform trans, float value) {

        Vector3 n = trans.localScale;
        n.y = value;
        trans.localScale = n;
    }

    static public void SetLocalScaleZ(this Transform trans, float value) {

        Vector3 n = trans.localScale;
        n.z = value;
        trans.localScale = n;
    }


    /// <summary>
    /// Positionの初期化
    /// </summary>
    /// <param name="trans"></param>
    static public void ResetTransformation(this Transform trans) {

        // Position is set in world space but rotation and scale in local space. A child goes to
        // the world origin while still inheriting its parent's rotation and scale.
        trans.position = Vector3.zero;
        trans.localRotation = Quaternion.identity;
        trans.localScale = new Vector3(1, 1, 1);
    }
}
