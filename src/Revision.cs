/*
 * Fixed build identification strings: commit hash, tag name, full tag and build number, all as
 * compile-time constants.
 */
using UnityEngine;

// --
//Jenkins自動生成ファイル
//以下のファイルを生成して書き出しています。手動で変更しないこと。
//Scripts/Common/Revision.cs
// --
public class Revision {
	public const	string	sha1_g		= "";
	public const 	string	tagName_g	= "WebPlayer-Build.00000";
	public const 	string	tag_g		= "WebPlayer-Build.00000(develop-client-)";
	public const 	string	buildNo_g	= "00";
}
