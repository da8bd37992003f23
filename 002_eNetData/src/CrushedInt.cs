using System;

/// <summary>
/// The int is never stored plainly. It sits XOR-ed with a key from a random 64-bit header, in one
/// of four slots, and the other slots hold noise.
/// </summary>
public class CrushedInt
{
	// Header 볼륨은 변경하지 말것 64비트(8바이트)
	ulong _header;
	
	// 값 볼륨은 건드리지 말것
	int[] _values = new int[4];

	public CrushedInt()
	{
		// Every instance starts with its own fresh header.
		SetValue(0, true, false);
	}

	public int Value
	{
		get
		{
			return GetValue(true);
		}

		set
		{
			// A write re-keys only once the header's remaining-use count has run out. Otherwise it
			// uses up one count.
			SetValue(value, false, true);
		}
	}

	/*   [체크 포인트 리매이크]
		1. 프로그램 구동시 ok
		2. 값 셋팅된 시간
		3. 값을 X번 이상 접근 체크
			X = 0 ~ 7 (랜덤 값 범위)
	*/
	// 체크포인트 리메이크를 위한 해더 리매이크
	void MakeHeader()
	{
		// Range with ints excludes the max, so each 16-bit part is 0 to 0xFFFE. The four parts are
		// joined and then inverted.
		ulong tmp = (ulong)UnityEngine.Random.Range(0x0000, 0xffff);
		tmp = (tmp << 16) | (ulong)UnityEngine.Random.Range(0x0000, 0xffff);
		tmp = (tmp << 16) | (ulong)UnityEngine.Random.Range(0x0000, 0xffff);
		tmp = (tmp << 16) | (ulong)UnityEngine.Random.Range(0x0000, 0xffff);
		_header = ~(tmp);
	}

	// 크래시에 강한 형 변환 복호화 (Getter)
	int GetValue(bool checkRemakeCount = false)
	{
		// 헤더에 들어있는 값 크기 추출.
		int lastIdx = (int)((_header & 0xC0000000UL) >> 30);
		
		// 헤더에 들어있는 값 추출.
		int val = (int)(((_header & 0xFFFF00UL) >> 8) | ((_header & 0xFFFF0000000000UL) >> 40));
		
		// 복구 방식 체크를 위해 스왑돈 헤더 비트 획득 .......  LHS >> RHS
		bool lastBitMode = (_header & 0x8000000000UL) != 0;
		
		// [복호화]
		int ret = 0;
		if (lastIdx >= 0 && lastIdx < _values.Length)
		{
			if (lastBitMode)
			{
				// Set stored ~(val ^ key), so inverting and XOR-ing with the key again gives val
				// back.
				ret = ~_values[lastIdx] ^ val;
			}
			else
			{
				ret = _values[lastIdx] ^ val;
			}
		}

		// 헤더 체크 포인트 접근 횟수 계산
		if (checkRemakeCount)
		{
			// Bits 36-38 hold the remaining uses, 0 to 7. These bits lie outside the slot, key and
			// mode fields, so changing them does not affect decoding.
			int headerRemakeCount = (int)((_header & 0x7000000000UL) >> 36);
			if (headerRemakeCount <= 0)
			{
				// When the count runs out, the same value is re-encoded under a new header.
				SetValue(ret, true);
			}
			else
			{
				headerRemakeCount--;
				// This clears bits 36-38 before the decremented count is written back.
				_header &= 0xFFFFFF8FFFFFFFFF;
				_header |= (ulong)(headerRemakeCount & 0x7) << 36;
			}
		}

		return ret;
	}

	// 크래시에 강한 형 변환 암호화 (Setter)
	void SetValue(int val, bool remakeHeader = false, bool checkRemakeCount = false)
	{
		// Cheak Remake Header
		if (remakeHeader)
		{
			MakeHeader();
		}
		else if (checkRemakeCount)
		{
			int headerRemakeCount = (int)((_header & 0x7000000000UL) >> 36);
			
			if (headerRemakeCount <= 0)
				MakeHeader();
			else
			{
				headerRemakeCount--;
				_header &= 0xFFFFFF8FFFFFFFFF;
				_header |= (ulong)(headerRemakeCount & 0x7) << 36;
			}
		}

		// 노이즈 상수 trunc 버림 연산시키기..
		uint noise = (uint)System.DateTime.Now.ToBinary() ^ ~((uint)UnityEngine.Time.realtimeSinceStartup);

		// 헤더에 들어있는 값 크기 추출.
		int lastIdx = (int)((_header & 0xC0000000UL) >> 30);

		// 헤더에 들어있는 값 추출.
		int hdrVal = (int)(((_header & 0xFFFF00UL) >> 8) | ((_header & 0xFFFF0000000000UL) >> 40));
		
		// 스왑돈 헤더 비트 획득										// LHS >> RHS
		bool lastBitMode = (_header & 0x8000000000UL) != 0;

		// [암호화0] ********************************************************************
		// [암호화0]		마지막 인덱스에 현재 값를 제외하고 모두 노이즈로 체움
		// [암호화0] ********************************************************************
		for (int i = 0; i < _values.Length; i++)
		{
			if (i == lastIdx)
				continue;

			// Every other slot gets noise, rotated left by 8 bits for each slot, so the slots
			// never hold the same pattern.
			_values[i] = (int)noise;
			noise = ((noise << 8) | ((noise & 0xff000000) >> 24));
		}

		// [암호화1] **************************************************************
		// [암호화1]		현재값 계산
		// [암호화1] **************************************************************
		if (lastBitMode)
			_values[lastIdx] = ~(val ^ hdrVal);
		else
			_values[lastIdx] = val ^ hdrVal;


	}
}
