/*
 * Stacks sized notification nodes vertically. Each node slides in from above the top edge toward a
 * slot centered on 0, stays about two seconds, then eases down past the bottom edge. _nodes and
 * _data are parallel lists, so index i of one pairs with index i of the other, and every add,
 * remove or reorder must touch both. Show appends a pair and subscribes HandleUpdate to the
 * per-frame signal when the first node arrives. GoneAway unsubscribes it when the last node
 * leaves, and UpdateGoals recomputes target heights whenever the set of undelayed nodes changes.
 */
using System.Collections.Generic;
using UnityEngine;

public class FInfoStack : FSizedContainer
{
	protected List<FInfoStackData> _data = new List<FInfoStackData>();
	protected List<FSizedContainer> _nodes = new List<FSizedContainer>();
	
	public FInfoStack()
	{
	}
	
	protected void GoneAway(FSizedContainer node)
	{
		int idx = _nodes.IndexOf(node);
		
		_nodes.RemoveAt(idx);
		_data.RemoveAt(idx);
		
		node.RemoveFromContainer();
		
		if (_nodes.Count == 0)
		{
			Futile.instance.SignalUpdate -= HandleUpdate;
		}
	}
	
	protected void HandleGoneAway(AbstractGoTween tween)
	{
		FSizedContainer node = (tween as GoTween).target as FSizedContainer;
		GoneAway(node);
	}

	protected void HandleUpdate()
	{
		bool needUpdateGoals = false;
		
		for (int i = _data.Count, j = 0; j < i; j++)
		{
			FSizedContainer node = _nodes[j];
			FInfoStackData data = _data[j];
			
			// A delayed node stays at its entry position. When its delay runs out it moves to the
			// end of both lists, so it stacks after the nodes already shown. i and j step back so
			// the loop neither skips the shifted next entry nor revisits the moved one this frame.
			if (data.delay > 0f)
			{
				data.delay -= Time.deltaTime;
				if (data.delay <= 0f)
				{
					_data.Add(data);
					_nodes.Add(node);
					
					_data.RemoveAt(j);
					_nodes.RemoveAt(j);
					
					needUpdateGoals = true;
					j--;
					i--;
				}
			}
			else if (!data.goingAway)
			{
				// Moves 10% of the remaining distance each frame, so the easing speed depends on
				// frame rate.
				node.y += (data.yGoal - node.y) * 0.1f;
				data.duration += Time.deltaTime;
				if (data.duration > 2f)
				{
					GoTweenConfig config = new GoTweenConfig();
					// Tweens the modifier from 0 to -(_height + half the node's scaled height),
					// pulling the effective goal below the bottom edge.
					config.floatProp("yGoalModifier", -_height - node.height * node.scaleY * 0.5f);
					config.easeType = GoEaseType.ExpoIn;
					Go.to(data, 0.9f, config);
					data.goingAway = true;
				}
			}
			else
			{
				node.y += (data.yGoal + data.yGoalModifier - node.y) * 0.1f;
				// Once the node's top has cleared the bottom edge, the node is removed. The
				// counters step back because GoneAway shrinks both lists.
				if (node.y <= -_height * 0.5f - node.height * node.scaleY * 0.5f)
				{
					GoneAway(node);
					needUpdateGoals = true;
					j--;
					i--;
				}
			}
		}
		
		if (needUpdateGoals)
		{
			UpdateGoals();
		}
	}
	
	public void Show(FSizedContainer container, float delay = 0f)
	{
		AddChild(container);
		
		container.x = 0f;
		container.y = (_height * 0.5f) + (container.height * container.scaleY * 0.5f);
		
		_nodes.Add(container);
		
		FInfoStackData data = new FInfoStackData();
		data.delay = delay;
		_data.Add(data);
		
		UpdateGoals();
		
		if (_nodes.Count == 1)
		{
			Futile.instance.SignalUpdate += HandleUpdate;
		}
	}
	
	public void Show(string txt, float delay = 0f)
	{
		FInfoGameplay gameplayInfo = new FInfoGameplay(txt);
		
		Show(gameplayInfo, delay);
	}
	
	protected void UpdateGoals()
	{
		float totalHeight = 0f;
		for (int i = 0; i < _nodes.Count; i++)
		{
			if (_data[i].delay <= 0f)
			{
				FSizedContainer node = _nodes[i];
				totalHeight += node.height * node.scaleY;
			}
		}
		
		// Goals are centered on 0. With undelayed heights 40 and 60, the total is 100 and the
		// start is -50, so the goals are -30 and then 20; the earlier node sits lower.
		float yGoal = -totalHeight * .5f;
		for (int i = 0; i < _nodes.Count; i++)
		{
			if (_data[i].delay <= 0f)
			{
				FSizedContainer node = _nodes[i];
				FInfoStackData data = _data[i];
				
				yGoal += node.height * node.scaleY * .5f;
				data.yGoal = yGoal;
				yGoal += node.height * node.scaleY * .5f;
			}
		}
	}
}
