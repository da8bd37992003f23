using System;


namespace ns
{
/// <summary>
/// 생성 방식, 생성 시점이 한정된 Factory의 Interface
/// </summary>
public abstract class ISingleton
{
	/// <summary>
	/// Constructor는 생성해주지 않으며 CreateInstace를 호출하도록 유도한다.
	/// 그런데 Init이 필요한 int이라면?
	/// Constructor가 없으니 Init을 써서 해결.
	/// </summary>
	protected ISingleton()
	{
	}
	
	/// <summary>
	/// Single에서 AddInstance를 하는 시점에서 불리고
	/// 상속받은 객체는 해당메서드를 오버라이드하여 각 초기화 코드를 이곳에 넣어준다
	/// 생상자가 없는 만큼 .. 생성의 타이밍은 이곳일것 같은데 ..
	/// </summary>
	public virtual void OnCreate()
	{	
	}
}

/// <summary>
/// Lazily creates one T per closed type; OnCreate runs once, under the lock, in place of
/// constructor work.
/// </summary>
public sealed class Single<T> where T : ISingleton, new()
{
	/// <summary>
	/// Singleton 패턴에 의해 생성되는 Instance.
	/// </summary>
	static T m_instance = null; // static이라고 한곳에 모아진다는게 보장되는게 아니며
								// single thread라도 Init보다 먼저 불린다는 보장이 없다. 고로
								// 처음엔 null.
	
	static readonly object padlock = new object();
	
	/// <summary>
	/// Singleton 패턴에 의해 생성되며 인스턴스의 생명주기는 T를 사용하는 최상위 클래스에이다.
	/// </summary>
	public static T Instance
	{
		get
		{
			// The null check here is unlocked; CreateInstance rechecks under the lock.
			return m_instance != null ? m_instance : CreateInstance();
		}
	}
	
	/// <summary>
	/// Singleton Instance의 생명 주기를 시작한다.<para />
	/// DO NOT USE THIS Property.
	/// Singleton처럼 이용하는 정적 객체에서만 사용되어야 한다. <para />
	/// 성능 향상을 목적으로 이용 하는 3Thread 이상 사용하지 말자.
	/// </summary>
	public static T CreateInstance()
	{
		// Multithread를 지원하기위해 순차적인 접근을 보장하도록 의도된 패턴이다.
		if ( m_instance == null )
		{
			lock (padlock)
			{
				// 인스턴스 생성과 Reference간 Race condition 발생 가능(Lock해제후 ref를 얻기전 switch)
				//그럴경우를 방지하기 위해 마지막에 다시한번.
				if (m_instance == null)
				{
					// Assigned before OnCreate runs, so another thread can see the instance before
					// its initialisation finishes.
					m_instance = new T();
					m_instance.OnCreate();	// 생성자 대신 이곳에서 쓰도록 유도한다.
				}
			}
		}
		return m_instance;
	}
}

}	// namespace ns.
