// 雲の流れ方
public enum eCloudFlowBehavior
{
	SwitchLeftRight,  //左右で変える
	FlowTheSameWay,	  //同じ方法で流れる	
}
