/*
 * Animates the level panel each frame: it counts the shown experience toward the last requested
 * value, slides kirakira_ up a track when the level changes, and drops pooled coin objects queued
 * by DropCoin in small timed batches. Awake sets the starting values, and Start builds the coin
 * pool and reads LevelMax from GameMainData. Because of this, the queue that DropCoin fills is
 * only drained once Start has run.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections;
using System.Collections.Generic;

namespace GameMain
{
  public class GMViewLevel : MonoBehaviour
  {
    private const int coin_bottom_y_g = -400;
    private const int kirakira_max_y_g = -65;
    private const int kirakira_min_y_g = -678;
    private const float drop_interval_time_g = 0.1f;
    private const int drop_interval_gen_num_g = 4;
    private const float drop_move_time_g = 0.8f;
    private const int drop_coin_max_g = 32;
    private static readonly Vector3 coin_left_top_g = new Vector3(-102, 395, 0);
    private static readonly Vector3 coin_right_top_g = new Vector3(102, 395, 0);
    private const float kirakira_levelup_time_g = 0.5f;

    [SerializeField]
    private Text info_exp_;

    [SerializeField]
    private LevelString level_number_;

    [SerializeField]
    private GameObject kirakira_;

    [SerializeField]
    private Transform coins_root_;

    private int level_num_ = 0;
    private int level_max_ = 0;
    private int kirakira_level_num_ = 0;

    private uint exp_disp_ = 0;
    private uint exp_req_ = 0;
    private float exp_change_time_ = 0.0f;

    private PrefabPool prefab_coin_pool_;
    private int drop_coin_num_ = 0;
    private float drop_interval_ = 0.0f;
    private List<GameObject> drop_coin_list_ = new List<GameObject>();

    public void DropCoin(int coin_num)
    {
      drop_coin_num_ += coin_num;
    }

    public uint Exp
    {
      set { exp_req_ = value; }
    }

    public uint Level
    {
      set
      {
        level_number_.Number = (int)value;
        level_num_ = (int)value;
      }
    }

    private void InitCoin()
    {
      GameObject prefab_obj = Resources.Load("prefab/coin/coin", typeof(GameObject)) as GameObject;
      prefab_coin_pool_ = PrefabPool.Create(prefab_obj, drop_coin_max_g, transform);
      drop_coin_num_ = 0;
      drop_interval_ = 0.0f;
    }

    /// <summary>
    /// Once more than 0.1 s has built up, spawns up to four coins in that frame and keeps the
    /// remainder of the time, so DropCoin(10) is spent as 4, 4 and 2 over three ticks. n--&gt;0
    /// tests n before decrementing, and an empty pool breaks out before the count drops, so
    /// leftover coins wait for released ones.
    /// </summary>
    private void UpdateCoin()
    {
      if (drop_coin_num_ > 0)
      {
        drop_interval_ += Time.deltaTime;
        if (drop_interval_ > drop_interval_time_g)
        {
          drop_interval_ -= drop_interval_time_g;
          int n = drop_interval_gen_num_g;
          for (; drop_coin_num_ > 0 && n-->0; --drop_coin_num_)
          {
            if (prefab_coin_pool_.ObjectNum == 0)
            {
              break;
            }
            GameObject coin_obj = prefab_coin_pool_.GetObject();
            MiscUtil.SetResetTransformParent(coin_obj.transform, coins_root_);
            drop_coin_list_.Add(coin_obj);
            // Random start along the top edge between x -102 and 102, then an eased fall to y -400
            // over 0.8 s with a random delay under one tick to stagger the batch.
            coin_obj.transform.localPosition = Vector3.LerpUnclamped(coin_left_top_g, coin_right_top_g, Random.value);
            coin_obj.transform.localRotation = Quaternion.Euler(0, 0, Mathf.LerpUnclamped(0, 360, Random.value));

            Hashtable args = iTween.Hash(
              "islocal", true,
              "y", GMViewLevel.coin_bottom_y_g,
              "time", GMViewLevel.drop_move_time_g,
              "easetype", iTween.EaseType.easeOutBounce,
              "delay", Mathf.LerpUnclamped(0, drop_interval_time_g, Random.value),
              "oncomplete", "OnCoinMoveComplete",
              "oncompletetarget", gameObject
              );
            iTween.MoveTo(coin_obj, args);
          }
        }
      }
      // Coins whose iTween component is gone are treated as finished and returned to the pool;
      // they are collected first and removed afterwards because a List cannot be changed while it
      // is being enumerated.
      List<GameObject> erase_list = new List<GameObject>();
      foreach (GameObject coin_obj in drop_coin_list_)
      {
        if (coin_obj.GetComponent<iTween>() == null)
        {
          prefab_coin_pool_.ReleaseObject(coin_obj);
          erase_list.Add(coin_obj);
        }
      }
      foreach (GameObject coin_obj in erase_list)
      {
        drop_coin_list_.Remove(coin_obj);
      }
      erase_list.Clear();
    }

    private void OnCoinMoveComplete()
    {
    }

    private void InitKiraKira()
    {
      kirakira_level_num_ = level_num_ = 1;
      kirakira_.transform.localPosition = new Vector3(0, kirakira_min_y_g, 0);
      level_max_ = Singleton<GameMainData>.Instance.LevelMax;
    }

    /// <summary>
    /// Example: with level_max_ at 10, level 6 gives (6-1)/10 = 0.5 and a target y of -371.5;
    /// Mathf.Lerp clamps, so levels past level_max_+1 stay at -65. The running MoveTo is stopped
    /// first so the new tween replaces it.
    /// </summary>
    private void MoveKiraKira()
    {
      if (level_num_ != kirakira_level_num_)
      {
        iTween.Stop(kirakira_, "MoveTo");
        Hashtable args = iTween.Hash(
          "islocal", true,
          "y", Mathf.Lerp(kirakira_min_y_g, kirakira_max_y_g, (level_num_-1) / (float)level_max_),
          "time", kirakira_levelup_time_g,
          "easetype", iTween.EaseType.easeOutElastic
          );
        iTween.MoveTo(kirakira_, args);
        kirakira_level_num_ = level_num_;
      }
    }

    private void InitExp()
    {
      exp_disp_ = 0;
      exp_req_ = 0;
      exp_change_time_ = 0.0f;

      info_exp_.text = string.Format("{0:#,0}", 0);
    }

    private const float EXP_CHANGE_TIME_g = 1.0f;

    /// <summary>
    /// Interpolates from the last settled value, not the current text, so going from 0 to 1000
    /// shows 250 after 0.25 s; once a full second has passed the value snaps to the target and the
    /// timer resets.
    /// </summary>
    private void UpdateExp()
    {
      if (exp_disp_ != exp_req_)
      {
        exp_change_time_ += Time.deltaTime;
        float rate = exp_change_time_ / EXP_CHANGE_TIME_g;
        uint v;
        if (rate >= 1.0f)
        {
          v = exp_disp_ = exp_req_;
          exp_change_time_ = 0.0f;
        }
        else
        {
          v = (uint)Mathf.Lerp(exp_disp_, exp_req_, rate);
        }
        info_exp_.text = string.Format("{0:#,0}", v);
      }
    }

    private void Awake()
    {
      Exp = 0;
      Level = 1;
      InitExp();
    }

    private void Start()
    {
      InitCoin();
      InitKiraKira();
    }

    private void Update()
    {
      UpdateCoin();
      UpdateExp();
      MoveKiraKira();
    }
  }
}
