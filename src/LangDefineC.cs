/*
 * Maps numeric text keys to display strings in the language chosen by ServerConfigC.channel.
 * getValue builds the table on its first call and serves every later lookup from it. Each channel
 * branch fills the same keys, 901 to 918, with text in a different language. Any channel that
 * matches no branch, including null, gets the last branch.
 */
using System.Collections.Generic;

public class LangDefineC
{
	/// <summary>
	/// Built once on the first getValue call. A later change to ServerConfigC.channel does not
	/// rebuild it, so the language is fixed by the channel current at that first call.
	/// </summary>
	private static Dictionary<int, string> dic;
	public LangDefineC ()
	{
	}
	
	public static string getValue(int v)
	{
		// Lazy initialisation: the first lookup builds the whole table.
		if(dic == null)
		{
			initDic();
		}
		
		// Keys outside 901 to 918 return null rather than throwing, so callers must handle a null
		// result.
		if(!dic.ContainsKey(v))
		{
			return null;
		}
		
		return dic[v];
	}

	private static void initDic()
	{
		dic = new Dictionary<int, string> ();
		// Plain string equality. An unknown channel value falls through to the else branch, so
		// there is always a full set of keys.
		if(ServerConfigC.channel == "ljhg")
		{
			dic[901] = "예";
			dic[902] = "아니요";
			dic[903] = "서버 연결 실패!Err：901";
			dic[904] = "서버 연결 실패!Err：902";
			dic[905] = "서버 연결 실패!Err：903";
			dic[906] = "서버 연결 실패!Err：904";
			dic[907] = "서버 연결 실패!Err：905";
			dic[908] = "서버 연결 실패!Err：906";
			dic[909] = "서버 연결 실패!Err：907";
			dic[910] = "클라이언트 버전 확인 중...";
			dic[911] = "클라이언트 버전 확인 중...";
			dic[912] = "클라이언트 버전 확인 중...";
			dic[913] = "설치 중(0/2)...";
			dic[914] = "설치 중(1/2)...";
			dic[915] = "설치 중(2/2)...";
			dic[916] = "게임입장 중...";
			dic[917] = "서버 연결 실패!Err：908";
			dic[918] = "게임을 나가시겠습니까?";
		}
		else if(ServerConfigC.channel == "qiqiyousd")
		{
			dic[901] = "確認";
			dic[902] = "取消";
			dic[903] = "連接伺服器失敗！Err：901";
			dic[904] = "連接伺服器失敗！Err：902";
			dic[905] = "連接伺服器失敗！Err：903";
			dic[906] = "連接伺服器失敗！Err：904";
			dic[907] = "連接伺服器失敗！Err：905";
			dic[908] = "連接伺服器失敗！Err：906";
			dic[909] = "連接伺服器失敗！Err：907";
			dic[910] = "讀取伺服器版本...";
			dic[911] = "讀取本地版本...";
			dic[912] = "讀取內置版本...";
			dic[913] = "加載程式(0/2)...";
			dic[914] = "加載程式(1/2)...";
			dic[915] = "加載程式(2/2)...";
			dic[916] = "進入遊戲...";
			dic[917] = "連接伺服器失敗！Err：908";
			dic[918] = "確定要退出遊戲嗎？";
		}
		else if(ServerConfigC.channel == "chenglu")
		{
			dic[901] = "Xác nhận";
			dic[902] = "Hủy";
			dic[903] = "Liên kết server thất bại!Err: 901";
			dic[904] = "Liên kết server thất bại!Err: 902";
			dic[905] = "Liên kết server thất bại!Err: 903";
			dic[906] = "Liên kết server thất bại!Err: 904";
			dic[907] = "Liên kết server thất bại!Err: 905";
			dic[908] = "Liên kết server thất bại!Err: 906";
			dic[909] = "Liên kết server thất bại!Err: 907";
			dic[910] = "Đọc PB server...";
			dic[911] = "Đọc PB bản địa...";
			dic[912] = "Đọc PB cài...";
			dic[913] = "Load chương trình(0/2)...";
			dic[914] = " Load chương trình (1/2)...";
			dic[915] = " Load chương trình (2/2)...";
			dic[916] = "Vào game...";
			dic[917] = "Liên kết server thất bại!Err: 908";
			dic[918] = "Thoát game?";
		}
		else
		{
			dic[901] = "确认";
			dic[902] = "取消";
			dic[903] = "连接服务器失败！Err：901";
			dic[904] = "连接服务器失败！Err：902";
			dic[905] = "连接服务器失败！Err：903";
			dic[906] = "连接服务器失败！Err：904";
			dic[907] = "连接服务器失败！Err：905";
			dic[908] = "连接服务器失败！Err：906";
			dic[909] = "连接服务器失败！Err：907";
			dic[910] = "读取服务器版本...";
			dic[911] = "读取本地版本...";
			dic[912] = "读取内置版本...";
			dic[913] = "加载程序(0/2)...";
			dic[914] = "加载程序(1/2)...";
			dic[915] = "加载程序(2/2)...";
			dic[916] = "进入游戏...";
			dic[917] = "连接服务器失败！Err：908";
				dic[918] = "确定要退出游戏吗？";
		}
	}
}
