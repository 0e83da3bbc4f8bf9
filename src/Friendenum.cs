public enum Friendenum
{
	friendList,          //好友列表界面
	friendSerach,          //好友列表界面
	addfriend,          //加好友界面
	friendchat,         //好友聊天
	RecentShow,         // 推荐好友
	friendRequest,      //加好友请求
	offLineRquest,      // 离线通知
	RecentSerch,        // 推荐好友搜索
	deleteFriend,       //删除好友
    changeAlias,        //改备注名
	systemRecommendFriend,//系统推荐
	otherFriendInfo//其他人好友信息
}
