/*
 * Lines up a set of transforms at even steps from a start position, on the axes selected by
 * active_pos_. The layout is redone only when update_trigger_ is set or when the start or step
 * differs from the last applied values, which the fix_ fields hold. In play mode, Start disables
 * the component when only_editor_ is set and otherwise lays out once.
 */
using UnityEngine;

namespace VideoPorker
{
    [ExecuteInEditMode]
    public class Layouter : MonoBehaviour
    {
        [SerializeField]
        private Vector3 start_pos_;
        [SerializeField]
        private Vector3 delta_pos_;
        [SerializeField]
        private bool update_trigger_ = false;
        private Vector3 fix_start_pos_;
        private Vector3 fix_delta_pos_;
        [SerializeField]
        private Transform[] trs_object_;
        [SerializeField]
        private bool only_editor_ = true;
        [SerializeField]
        private Vector3 active_pos_ = Vector3.one;
        [SerializeField]
        private bool enable_ = true;
        /// <summary>
        /// Null entries are skipped without using up a step. With start x 0, step x 1.5 and
        /// active_pos_ (1,0,0), three items get x 0, 1.5 and 3, while y and z stay as they are.
        /// </summary>
        private void UpdatePos()
        {
            if (enable_ == true)
            {
                // The fix_ fields start at zero, so with a zero start, a zero step and no trigger,
                // the first call changes nothing.
                if (update_trigger_ == true
                        || fix_start_pos_ != start_pos_
                        || fix_delta_pos_ != delta_pos_)
                {
                    Vector3 pos = start_pos_;
                    foreach (var item in trs_object_)
                    {
                        if (item != null)
                        {
                            if (active_pos_.x != 0) item.SetLocalPositionX(pos.x);
                            if (active_pos_.y != 0) item.SetLocalPositionY(pos.y);
                            if (active_pos_.z != 0) item.SetLocalPositionZ(pos.z);

                            pos += delta_pos_;
                        }
                    }
                    fix_start_pos_ = start_pos_;
                    fix_delta_pos_ = delta_pos_;
                    // The trigger resets after one layout, so each time it is set it applies once.
                    update_trigger_ = false;
                }
            }
        }
        private void Start()
        {
            // In edit mode Start does nothing.
            if (Application.isPlaying == true)
            {
                if (only_editor_ == true)
                {
                    enabled = false;
                }
                else
                {
                    UpdatePos();
                }
            }
        }
    }
}
