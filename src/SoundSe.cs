/*
 * Plays sound effects listed in the soundse table, loading each file from the sound/se folder.
 * Each table key is a file name mapped to a numeric id, and Play passes an Id as that number.
 */
using UnityEngine;


public class SoundSe : SoundBase {
	public enum Id {
		card_deal1, incorrect2, Press_START, Press_START2, se_maoudamashii_jingle05, se_maoudamashii_jingle06, se_maoudamashii_jingle12, Sound_Logo_3, Soundlogo8, win3, tie,
        card_on, button_on,

		SE_NUM, NONE=SE_NUM,
	};
	
	const string se_csv_file_g = "table/soundse";
	const string se_folder_g   = "sound/se/";

    string[] file_names_ = null;

	// Se再生
    public void Play(Id index) {
        base.Play((int)index, -1);
    }

    /// <summary>
    /// Returns true as soon as any loaded sound's resource is playing, and false when none is.
    /// </summary>
    public bool IsPlaying() {
        bool result = false;
        foreach(int id in sound_ids_) {
            var resource = player_.GetResource(id);
            if(resource != null && resource.isPlaying) {
                result = true;
                break;
            }
        }
        return result;
	}

    /// <summary>
    /// Built once and cached. Each key is placed at its own id, so the ids must cover 0 to count
    /// minus one.
    /// </summary>
    public override string[] GetSoundFileList() {
        if(file_names_ == null) {
            file_names_ = new string[CSVList.Dict.Count];
            foreach(var key in CSVList.Dict.Keys) {
                file_names_[CSVList.Id(key)] = key; 
            }
        }
        return file_names_;
    }


#region 音ロード
	// 全ての音を読み込む
    protected override void AllSoundLoad() {
        this.CSVLoad(se_csv_file_g);
        this.Init(CSVList.Dict.Count);
        foreach(var key in CSVList.Dict.Keys) {
            this.SoundLoad(CSVList.Id(key), se_folder_g  + key);
		}
	}
#endregion
}
