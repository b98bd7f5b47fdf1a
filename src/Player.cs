using System;

/// <summary>
/// Marked Serializable for the saved player state. Renaming or retyping public fields changes what
/// gets saved.
/// </summary>
[Serializable]
public class Player
{	
	public int Grade = 0; //评级段位
	public int ContributionSum=0; //评级累计总数
	public int PropAddAttackNum=0; //攻击技能增加数
	public int RumorNumber=0; //讯息使用数
	public int PropInNightAttackNum=0; //天神之怒使用数
	public int ResurrectionNum=0; //复活技能使用数
	public int PayTributeNum=0; //纳贡技能使用数
	public int Kills=0; //布衣兵击杀数
	public int KillsSum=0;  //击杀总数
    public int number = 0;  //目前城池，（第几关索引）
    public double Quan;  //杀十个减少 权
	/// <summary>
	/// Holds a character ID as text. The default is "0".
	/// </summary>
	public string NameText="0"; //character ID
	public int SilverSum=100; //银两
	public int PropAddBloodDefenseNum=1; //护血攻击技能数
    
	public bool Mode=true;  //夜晚模式
	public String GradeName="0"; //评级名称
	public int PropNumber=1; //当前道具数量
	public int R; //人物初始行坐标
	public int C; //人物初始列坐标
}
