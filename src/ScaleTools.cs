/*
 * Changes this object's local scale within minLimit to maxLimit: randomly per axis, randomly but
 * uniformly, or as a smooth uniform back-and-forth sweep when isSlerp is set.
 */
using UnityEngine;
///缩放物件
public class ScaleTools : MonoBehaviour
{
	///缩放比
	public float minLimit = 0;
	///缩放比
	public float maxLimit = 0;
	//是否随机
	public bool isRandom = false;
	//是否塑料缩放
	public bool isSlerp = false;

	//开始时间
	float _startTime = 0;
	//是否收缩中
	bool _isShrink = false;
	//物件变化
	Transform _myTransf = null;

	void Awake( )
	{
		_myTransf = transform;
	}

	/// <summary>
	/// Random modes update only every fifth frame unless isSlerp is set.
	/// </summary>
	void Update( )
	{
		///不使用计时，在子弹渲染前计算
		if( Time.frameCount%5!=0 && !isSlerp )
			return;

		if( isRandom )
		{
			_myTransf.localScale = new Vector3( Random.Range( minLimit, maxLimit ), Random.Range( minLimit, maxLimit ), Random.Range( minLimit, maxLimit ) );
		}
		else
		{
			float scale;
			if( !isSlerp )
			{
				scale = Random.Range( minLimit, maxLimit );
			}
			else
			{
				// _startTime ping-pongs between about 0 and 2 seconds, so t sweeps 0 to 1; with
				// limits 0.5 and 1.5, _startTime 1 gives scale 1.0.
				scale = Mathf.Lerp( minLimit, maxLimit, _startTime/2f );
				//每2秒换个方向
				if( _startTime >= 2f )
				{
					_isShrink = true;
				}
				if( _startTime <= 0 )
				{
					_isShrink = false;
				}
				if( _isShrink )
				{
					_startTime -= Time.deltaTime;
				}
				else
				{
					_startTime += Time.deltaTime;
				}
			}

			//等比缩放随机变化
			_myTransf.localScale = new Vector3( scale, scale, scale );
		}
	}
}
