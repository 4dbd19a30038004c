/*
 * Runs delegates after a delay measured against Time.time. The static Call and CallVoid methods
 * put a callback into one of four queues chosen by signature, and Update runs each entry that is
 * due. Each queue is a doubly linked list between sentinel head and tail nodes, with scheduled
 * points packed after head and free points, marked by time 0, before tail. Callbacks that return a
 * float repeat after that many seconds until they return 0; the others run once.
 */
using UnityEngine;

public class TCall: MonoBehaviour {

private struct ArgumentsVoid0 
		{
				public System.Action actionVoid0;
		
				public ArgumentsVoid0 (System.Action actionVoid0_) 
				{
						actionVoid0 = actionVoid0_;
				}
		}

private struct Arguments0 {
		public Action0 action0;

		public Arguments0 (Action0 action0_)  {
			action0 = action0_;
		}
	}
	
private struct Arguments1 {
		public Action1 action1;
		public float argument1;

		public Arguments1 (Action1 action0_, float argument1_)  {
			action1 = action0_;
			argument1 = argument1_;
		}
	}

private struct ArgumentsGo {
		public ActionGo actionGo;
		public GameObject argumentGo;

		public ArgumentsGo (ActionGo actionGo_, GameObject argumentGo_)  {
			actionGo = actionGo_;
			argumentGo = argumentGo_;
		}
	}

/// <summary>
/// A list node: time 0 means the node is free, and value holds the callback and its argument.
/// </summary>
private class CallPoint <T>
{
		public CallPoint<T> pred;
		public CallPoint<T> next;
		
		public float time;
		public Action0 action;
		public T value = default(T);

		public CallPoint (CallPoint<T> pred_, CallPoint<T> next_) 
		{	
			pred = pred_;
			next = next_;
		}
	
		public CallPoint () 
		{
			pred = null;
			next = null;
		}
	
		/// <summary>
		/// Unlinks newPoint first if it is already in a list, then splices it right after this
		/// node. next must not be null, and only head calls this.
		/// </summary>
		public void InsertNext (CallPoint<T> newPoint)
		{
				if(this == newPoint)
				{
						throw new System.ArgumentException("Нельзя добавить элемент после самого себя(this == newPoint)");
				}
				if(next == newPoint)
				{
						return;
				}
				if(newPoint.next != null)
				{
						newPoint.pred.next = newPoint.next;
						newPoint.next.pred = newPoint.pred;
				}

				newPoint.pred = this;
				newPoint.next = next;
				next.pred = newPoint;
				next = newPoint;
		}
	
	/// <summary>
	/// Mirrors InsertNext but splices before this node, so pred must not be null; only tail calls
	/// this.
	/// </summary>
	public void InsertPered (CallPoint<T> newPoint)
		{
				if(this == newPoint)
				{
						throw new System.ArgumentException("Нельзя добавить элемент перед самим собой(this == newPoint)");
				}
				if(pred == newPoint)
				{
						return;
				}
				if(newPoint.next != null)
				{
						newPoint.pred.next = newPoint.next;
						newPoint.next.pred = newPoint.pred;
				}

			newPoint.pred = pred;
			newPoint.next = this;
			pred.next = newPoint;
			pred = newPoint;
		}
}
	private class TCallComponent <T>
	{
		private CallPoint<T> head;
		private CallPoint<T> tail;
		private ActivatorD<T> activator;

		private CallPoint<T> callPoint1;
		private CallPoint<T> tempCallPoint1;

		private TCallComponent () {}

		public TCallComponent (ActivatorD<T> activator_) 
		{
			activator = activator_;
			head = new CallPoint<T> (null, null);
			tail = new CallPoint<T> (head, null);
			head.next = tail;

			for(int i = 0; i < 20; i ++)
			{
				tail.InsertPered(new CallPoint<T> ());
			}
		}

		/// <summary>
		/// Takes the free point just before tail. If that point is scheduled, the pool is used up
		/// and 10 new points are added first. The point then moves right after head, which keeps
		/// scheduled points together at the front.
		/// </summary>
		public CallPoint<T> AddCallPoint ()
		{
				CallPoint<T> cp = tail.pred;
			if(cp.time != 0)
			{
							for(int i = 0; i < 10; i ++)
						{
								tail.InsertPered(new CallPoint<T> ());
						}
						cp = tail.pred;
			}
				
				 head.InsertNext (cp);
				 return cp;
		}

		public void Update ()
		{
				float timef = Time.time;
				callPoint1 = head.next;
				// The walk stops at the first point with time 0, which is a free point or tail, so
				// every scheduled point must sit before it.
				while(callPoint1.time != 0)
				{
					if(timef >= callPoint1.time)
					{
						float delay = activator (callPoint1.value);
						 
						// действие отмененно
						if (delay == 0)
						{
							// next is saved because moving the point into the pool rewrites its
							// links.
							tempCallPoint1 = callPoint1.next;
							tail.InsertPered (callPoint1);
							callPoint1.time = 0;
							callPoint1 = tempCallPoint1;
						}
						// действие повторяется через delay
						else
						{
							// Example: Call(1, f) made at Time.time 5 is due at 6. If f returns
							// 0.5 at 6.02, it runs next at 6.52; a return of 0 frees the point.
							callPoint1.time = timef + delay;
						}
						
					}
					else
					{
							callPoint1 = callPoint1.next;
					}
				}
		}
	}

/// <summary>
/// Runs a point's callback and returns the delay before its next run, where 0 means done.
/// </summary>
private delegate float ActivatorD <T>(T value);
public delegate float Action0 ();
public delegate float Action1 (float f1);
public delegate void ActionGo (GameObject go);

private static TCallComponent<ArgumentsVoid0> tCallCom_Void_0;
private static TCallComponent<Arguments0> tCallCom_0;
private static TCallComponent<Arguments1> tCallCom_1;
private static TCallComponent<ArgumentsGo> tCallCom_Go;

	private static TCall instanse;
	
	private bool isLoaded = false;

	public static void CallVoid (float deltaTime, System.Action action)
	{
		// Needs Awake to have run on a TCall, because the queues are static fields created there.
		CallPoint<ArgumentsVoid0> callPoint = tCallCom_Void_0.AddCallPoint();

		callPoint.time = Time.time + deltaTime;
		// value is a field, so its struct members are set in place. The time must be nonzero,
		// since 0 marks a free point.
		callPoint.value.actionVoid0 = action;
	}

	public static void Call (float deltaTime, Action0 action)
	{
		CallPoint<Arguments0> callPoint = tCallCom_0.AddCallPoint();

		callPoint.time = Time.time + deltaTime;
		callPoint.value.action0 = action;
	}

	public static void Call (float deltaTime, Action1 action, float argument)
		{
			CallPoint<Arguments1> callPoint = tCallCom_1.AddCallPoint();
			
			callPoint.time = Time.time + deltaTime;
			callPoint.value.action1 = action;
			callPoint.value.argument1 = argument;
		}

public static void Call (float deltaTime, ActionGo action, GameObject argument)
		{
				CallPoint<ArgumentsGo> callPoint = tCallCom_Go.AddCallPoint();
			
				callPoint.time = Time.time + deltaTime;
				callPoint.value.actionGo = action;
				callPoint.value.argumentGo = argument;
		}

    void OnEnable()
    {
        Awake();
    }

	/// <summary>
	/// OnEnable calls Awake again, and isLoaded stops the queues from being rebuilt. A second TCall
	/// logs an error and returns without building them.
	/// </summary>
	private void Awake () 
	{
		if(!isLoaded)
		{
			if(instanse == null)
			{
				instanse = this;
			}
			else
			{
				Debug.LogError ("Две копии TCall в сцене");
				return;
			}
			// The void and GameObject activators always return 0, so those callbacks run once. A
			// null callback in any queue also returns 0 and frees its point.
			tCallCom_Void_0 = new TCallComponent<ArgumentsVoid0> ((ArgumentsVoid0 value) => 
			                                                      {
																			if(value.actionVoid0 != null)
																			{
																							value.actionVoid0();
																			}
																			return 0;
															});
			tCallCom_0 = new TCallComponent<Arguments0> ((Arguments0 value) => 
			                                             {
															if(value.action0 != null)
															{
																				return value.action0();
																}
																return 0;
														});
			tCallCom_1 = new TCallComponent<Arguments1> ((Arguments1 value) => 
			                                             {
																			if(value.action1 != null)
																			{
																				return value.action1(value.argument1);
																			}
																			return 0;
															});
			tCallCom_Go = new TCallComponent<ArgumentsGo> ((ArgumentsGo value) => 
			                                               {
																		if(value.actionGo != null)
																		{
																				value.actionGo(value.argumentGo);
																		}
																		return 0;
																});
		}
		isLoaded = true;
	}
		
		private void Update () 
		{
				tCallCom_Void_0.Update();
				tCallCom_0.Update();
				tCallCom_1.Update();
				tCallCom_Go.Update();
		}

	private void OnDestroy ()
	{
			// Clearing the statics lets a later TCall's Awake take the instance slot and rebuild
			// the queues.
			tCallCom_Void_0 = null;
			tCallCom_0 = null;
			tCallCom_1 = null;
			tCallCom_Go = null;
		 
			instanse = null;
	}
}
