/*
 * Represents one pending tutorial hint: its type, an optional FNode it points at, and optional
 * callbacks for custom display and extra validity checks. A static table ranks the types, with
 * lower numbers more important, and TutoManager orders its queue through IsMoreImportantThan.
 * IsStillValid checks the callback, whether the node is on stage, and whether prerequisite hints
 * were already shown. Show either runs the custom action or builds a popup, then reports the type
 * as shown to TutoManager.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class Tuto
{
	public bool isValid;

	public List<TutoType> mustBeAlreadyShownTutos = null;
	/// <summary>
	/// Caches one prerequisite list per type, and every Tuto of that type shares the same list
	/// object.
	/// </summary>
	public static Dictionary<TutoType, List<TutoType>> mustBeAlreadyShownTutosDico = new Dictionary<TutoType, List<TutoType>>();
	public FNode node = null;
	public Vector2 nodeOffset = Vector2.zero;
	/// <summary>
	/// Holds the rank for each type; the smaller value wins. ItemIgnored copies Shop's 500, so
	/// neither outranks the other. PickShield at 301 ranks just after PickWeapon at 300.
	/// </summary>
	public static Dictionary<TutoType, int> order;
	public float pointerMargin;
	public Action<Tuto> showAction;
	public TutoType type;
	public Action<Tuto> validAction;

	static Tuto()
	{
		order = new Dictionary<TutoType, int>();
		order.Add(TutoType.GridShow, 0);
		order.Add(TutoType.Radar, 10);
		order.Add(TutoType.PeaceTime, 25);
		order.Add(TutoType.EnemyDead, 50);
		order.Add(TutoType.Combine, 100);
		order.Add(TutoType.PickFood, 150);
		order.Add(TutoType.Attack, 200);
		order.Add(TutoType.MaxLifePotion, 250);
		order.Add(TutoType.PickWeapon, 300);
		order.Add(TutoType.PickShield, 301);
		order.Add(TutoType.SunSets, 350);
		order.Add(TutoType.Overwhelm, 400);
		order.Add(TutoType.Shop, 500);
		order.Add(TutoType.BloodDefense, 600);
		order.Add(TutoType.silkbag, 700);
		order.Add(TutoType.ItemIgnored, order[TutoType.Shop]);
		order.Add(TutoType.RewindMore, 1000000);
	}

	public Tuto(TutoType type_, FNode node_, Vector2 nodeOffset_, Action<Tuto> showAction_, Action<Tuto> validAction_, float pointerMargin_)
	{
		this.type = type_;
		this.node = node_;
		this.nodeOffset = nodeOffset_;
		this.showAction = showAction_;
		this.validAction = validAction_;
		this.pointerMargin = pointerMargin_;

		// Each type's list is built once. Every type except GridShow requires GridShow to have
		// been shown, and PickFood also requires Combine. For example, a PickFood hint waits until
		// both GridShow and Combine are shown.
		if (!mustBeAlreadyShownTutosDico.ContainsKey(type))
		{
			mustBeAlreadyShownTutos = new List<TutoType>();
			if (type != TutoType.GridShow)
			{
				mustBeAlreadyShownTutos.Add(TutoType.GridShow);
			}
			if (type == TutoType.PickFood)
			{
				mustBeAlreadyShownTutos.Add(TutoType.Combine);
			}
			mustBeAlreadyShownTutosDico[type] = mustBeAlreadyShownTutos;
		}
		else
		{
			mustBeAlreadyShownTutos = mustBeAlreadyShownTutosDico[type];
		}
	}
	public bool IsMoreImportantThan(Tuto tuto)
	{
		// Uses a strict comparison, so two equal ranks return false in both directions. A type
		// missing from order makes the dictionary indexer throw KeyNotFoundException.
		return Tuto.order[this.type] < Tuto.order[tuto.type];
	}
	public virtual bool IsStillValid()
	{
		if (validAction != null)
		{
			// isValid is reset to true before the callback, so validAction vetoes the hint by
			// setting it to false. A callback that leaves it untouched keeps the hint valid.
			isValid = true;
			validAction(this);
			if (isValid==false)
				return false;
		}

		// A node-anchored hint stays invalid while its node is off stage.
		if (node != null)
		{
			if (node.isOnStage == false)
			{
				return false;
			}
		}

		if (mustBeAlreadyShownTutos != null)
		{
			foreach (var mustBeAlreadyShownTuto in mustBeAlreadyShownTutos)
			{
				if (TutoManager.instance.IsTutoAlreadyShown(mustBeAlreadyShownTuto) == false)
					return false;
			}
		}

		return true;
	}
	public virtual void Show()
	{
		if (showAction != null)
		{
			showAction(this);
		}
		else
		{
			// A type with no text in the matching branch leaves content null, so no popup appears.
			// The type is still marked as shown at the end.
			string content = null;
      string TutoTitle = null;
			float customWidth = 0;
			float customHeight = 0;
			if (node != null)
			{
				if (type == TutoType.PickWeapon)
				{
					TutoTitle="武器";
					content = "装备更强大的武器， 增加对敌人的伤害！";
				} 
        else if (type == TutoType.PickShield)
        {
					TutoTitle="盔甲";
					content = "装备更强大的盔甲，增加自己的护甲！";
				}
				else if (type == TutoType.PickFood)
				{
					TutoTitle="粮食";
          content = "获得更多的粮食来恢复生命！";
				}
				else if (type == TutoType.Combine)
				{
					TutoTitle="制造";
          content = "将两件相同类型的物品组合在一起，制造出更强大的物品！";
				}
				else if (type == TutoType.EnemyDead)
				{
					TutoTitle="成就";
          content = "尽可能多的消灭敌人, 使您的成就达到一个新的高度!";
				}
				else if (type == TutoType.Attack)
				{
					TutoTitle="攻击";
          content = "当您攻击敌人时，他们的护甲会受损，护甲清零时生命值会降低，但您的武器也会受损！";
				}
				else if (type == TutoType.MaxLifePotion)
				{
					TutoTitle="粮仓";
          content = "当您抢占粮车或粮仓时, 不仅能增加您的生命值, 还能增加生命值上限！";
				} 
        else if (type == TutoType.Radar)
        {
					TutoTitle="敌人来袭";
          content = "当您听到这个声音，并且战鼓变红，敌人即将出现！";
        } 
        else if (type == TutoType.SunSets)
        {	
					TutoTitle="网格将满";
          content = "当网格即将满时，太阳即将升起.  请准备好战斗！";
        } 
        else if (type == TutoType.RewindMore)
        {
					TutoTitle="Rewind more";
					content = "Still in a tough situation after a rewind? You can rewind more (without using a credit).";
					// For an FSliceButton node, the popup size follows the button. A width of 200
					// at scaleX 0.5 gives (200 - 40) * 0.5 = 80.
					if (node is FSliceButton)
					{
						customWidth = ((node as FSliceButton).width - 40f) * node.scaleX;
						customHeight = (node as FSliceButton).height * node.scaleY;
					}
				}
        else if (type == TutoType.Shop)
          {
					TutoTitle="商店";
          content = "商店里有各种道具，快去购买吧";
          }
        else if (type == TutoType.BloodDefense)
          {
					TutoTitle="辎重";
          content = "使用辎重道具可以增加血量和护甲";
          }
				else if (type == TutoType.silkbag)
				{
						TutoTitle = "诸葛锦囊";
						content = "使用诸葛锦囊可以随机获取道具";
            }

				// Anchors the popup at the node's global origin plus nodeOffset and passes the
				// node itself along.
				if (content != null)
					ContextualPopupManager.Instance.Show("<style text-scale='"+1.25f+"'>"+TutoTitle+"</style>" + "<br/>" + "<style>" + content + "</style>", 300, node.LocalToGlobal(Vector2.zero) + nodeOffset, null, node, true, pointerMargin, null, customWidth, customHeight);
			}
			else
			{
        if (type == TutoType.GridShow)
				{
					TutoTitle="欢迎您,勇士！";
          content = "请您用手指上下左右滑动卡牌！";
				}
        else if (type == TutoType.PeaceTime)
        {
					TutoTitle="晚上";
          content = "太阳已经落山，这时候敌人不会攻击，可以尽量合并出最好的卡牌来应对白天的攻击！";
        } 
        else if (type == TutoType.ItemIgnored)
        {
					TutoTitle="获得卡牌";
          content = "当您得到一张卡牌时，总会保留最强的那张！";
        } 
        else if (type == TutoType.Overwhelm)
        {
					TutoTitle="围攻";
          content = "小心，敌人越来越多。最好避免他们包围您。合成和使用最好的武器迅速消灭他们！";
        } 

        // A node-less hint is placed at x 0 and half the screen height. It gets 500 where the node
        // version gets 300, and no node.
        if (content != null)
					ContextualPopupManager.Instance.Show("<style text-scale='"+1.25f+"'>"+TutoTitle+"</style>" + "<br/>" + "<p>" + content + "</p>", 500, new Vector2(0, Futile.screen.halfHeight), null, null, false, pointerMargin);
			}
		}
		// Runs after the custom showAction and after the built-in popups alike. Each call to Show
		// therefore marks and saves the type, whether or not anything appeared.
		TutoManager.instance.TutoHasBeenShown(type);
	}
}
