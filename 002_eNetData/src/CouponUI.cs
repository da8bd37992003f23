/*
 * Coupon entry popup. The typed code is first checked character by character on the client, and
 * only a code of digits, ASCII letters and hyphens is sent to the server for registration. A _busy
 * flag is set before the request and cleared in its callback, so a second request cannot start
 * while one is pending. Server result codes become localized error messages, and a success opens a
 * message box.
 */
using System.Collections;
using eNetData;
using eNetData.Common;

public class CouponUI: wUIPopup
{
	public UIInput _couponNumber;
	
	private bool _busy = false;
	
	public CouponUI() : base( eUI.Coupon ) {   
	}
	
	public override void OnOpen( params object[] parameters ) {
		base.OnOpen();
		
		// Each opening starts with an empty input, so a code typed earlier does not carry over.
		_couponNumber.value = string.Empty;
	}
	
	public override void OnClose() {
		base.OnClose();
	}
	
	public override void OnRefreshUI() {
		base.OnRefreshUI();
	}

	// 허용되는 문자열인지 체크
	public bool IsAllowChar( char c ) {
		// 숫자
		if( char.IsNumber( c ) == true ) {
			// char.IsNumber is true for any Unicode numeric character, not only '0'-'9', so
			// full-width digits also pass.
			return true;
		}
		
		// A-Z
		if( 'A' <= c && c <= 'Z' ) {
			return true;
		}
		
		// a-z
		if( 'a' <= c && c <= 'z' ) {
			return true;
		}

		// 하이픈
		if( c == '-' ) {
			return true;
		}

		// Everything else is rejected, including spaces and non-ASCII letters; for example, "AB
		// 12" fails on the space.
		return false;
	}

	/// <summary>
	/// Returns false with a localized message in err for a null or empty code, or at the first
	/// character that IsAllowChar rejects; on success err stays empty.
	/// </summary>
	bool CheckCoupon( string num, out string err ) {
		err = string.Empty;

		if( string.IsNullOrEmpty( num ) == true ) {
			err = StringUtil.GetString( "System_Coupon_Msg1" );// 쿠폰번호를 입력해 주세요
			return false;
		}

		// 한자리씩 체크해본다.
		for( int i = 0; i < num.Length; i++ ) {
			if( IsAllowChar( num[i] ) == false ) {
				err = StringUtil.GetString( "System_Coupon_Msg2" );// 허용되지 않는 기호가 포함되었습니다.
				return false;
			}
		}

		return true;
	}

	string FilterCouponNumber( string num ) {
		string retNum = string.Empty;

		if( string.IsNullOrEmpty( num ) == false ) {
			for( int j = 0; j < num.Length; j++ ) {
				char c = num[j];
				if( char.IsNumber( c ) == true ) {		
					retNum += c;
				}
			}
		}

		return retNum;
	}
	
	/// <summary>
	/// A result code of 0 shows nothing. Known coupon failures map to their own message keys, and
	/// any other code falls to the default case, which appends the raw number; for example, an
	/// unmapped 57 shows the generic text followed by " (57)".
	/// </summary>
	void ShowErrorMessage(int resultCode)
	{
		if( resultCode == 0 )
			return;
		
		string err = string.Empty;
		switch( (eRESULTCODE)resultCode ) {
		case eRESULTCODE.FAIL_ALREADY_COUPON_USED:// 이미 사용한 쿠폰입니다.
			err = StringUtil.GetString( "System_Coupon_Msg3" );
			break;
			
		case eRESULTCODE.FAIL_COUPON_SERVER_ERROR:// 쿠폰 서버 오류
			err = StringUtil.GetString( "System_Coupon_Msg4" );
			break;
			
		case eRESULTCODE.FAIL_COUPON_DB_CONNECT:// 쿠폰 서버 DB 연결 실패
			err = StringUtil.GetString( "System_Coupon_Msg5" );
			break;
			
		case eRESULTCODE.FAIL_COUPON_INTERNAL_ERROR://	쿠폰 서버 내부 오류
			err = StringUtil.GetString( "System_Coupon_Msg6" );
			break;
			
		case eRESULTCODE.FAIL_COUPON_DB_QUERY:// 쿠폰 서버 DB 쿼리 실패
			err = StringUtil.GetString( "System_Coupon_Msg7" );
			break;
			
		case eRESULTCODE.FAIL_COUPON_INCORRECT_PARAMETER:// 쿠폰 번호가 잘못되었습니다.
			err = StringUtil.GetString( "System_Coupon_Msg8" );
			break;
			
		case eRESULTCODE.FAIL_COUPON_TOO_MANY_USERS://	포인트 초과로 쿠폰 수행 실패
			err = StringUtil.GetString( "System_Coupon_Msg9" );
			break;
			
		case eRESULTCODE.FAIL_COUPON_COMPLETE_ALL_USER_QUOTA://	발급 가능 수량을 모두 소진한 상태여서 실패.
			err = StringUtil.GetString( "System_Coupon_Msg10" );
			break;

		case eRESULTCODE.FAIL_COUPON_INVALID_CODE://	유효하지 않은 쿠폰,
			err = StringUtil.GetString("System_Coupon_Msg11");// 쿠폰 번호가 유효하지 않습니다!
			break;
			

		default:
			err = StringUtil.GetString( "System_Coupon_Msg12" ) + " (" + resultCode + ")";// 쿠폰 서버 알 수 없는 에러입니다
			break;
		}
		
		if( string.IsNullOrEmpty( err ) == false) {
			UIManager.Instance.ErrorMessage( err );
		}
	}

	public void OnClick_Close() {
		Close();
	}

	public void OnClick_Send() {
		string couponNum = _couponNumber.value;

		string err;
		if( CheckCoupon( couponNum, out err ) == false ) {
			if( string.IsNullOrEmpty( err ) == false ) {
				UIManager.Instance.ErrorMessage( err );
			}
			return;
		}

		StartCoroutine( Request_RegisterCoupon( couponNum ) );
	}
	
	public IEnumerator Request_RegisterCoupon( string couponCode ) {
		// A tap while a registration is pending ends here. The coroutine does not wait for the
		// response, because _busy is cleared only inside the callback.
		if( _busy == true ) {
			yield break;
		}
		
		_busy = true;

		GameServer.Instance.Request.request_RegisterCoupon( couponCode, new HttpNotifyCallback( delegate( object data, eResType state ) {
			if( state == eResType.ERROR_SUCCESS ) {
				RES_REGISTER_COUPON res = data as RES_REGISTER_COUPON;
				// A successful transport with a null or differently typed response shows nothing.
				if( res != null ) {
					if( res.ResCode == (int)eRESULTCODE.SUCCESS_COMPLETE_REGISTER_COUPON ) {
						UIManager.Instance.OpenMessageBox1(
							StringUtil.GetString( "System_Coupon_Success_Title" ),// 쿠폰 등록 성공
							StringUtil.GetString( "System_Coupon_Success_Msg" ),// 쿠폰이 우편으로 발송되었습니다.
							null );
					}
					else {
						ShowErrorMessage( res.ResCode );
					}
				}
			}
			else {
				// Transport failures show the connection message with the numeric eResType
				// appended.
				UIManager.Instance.ErrorMessage( StringUtil.GetString( "System_Coupon_Msg13" )
				                                + " (" + (int)state + ")");// 쿠폰 서비스에 접속할 수 없습니다.
			}

			// This is cleared on every path through the callback, so the next Send can proceed.
			_busy = false;
		} ) );
	}
}
