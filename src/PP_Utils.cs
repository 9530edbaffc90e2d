/*
 * Static helpers that turn board cells into positions and numbers into display text.
 */
using UnityEngine;

public class PP_Utils {

	/// <summary>
	/// Scales the cell by pudding size. z is -(10x+y)/1000, so cell (2,3) gets z = -0.023.
	/// </summary>
	public static Vector3 GetPos ( int posX, int posY) {
		return new Vector3(posX * PP_GamePlayDatas.PUDDING_SIZE_X, posY * PP_GamePlayDatas.PUDDING_SIZE_Y, ( -( posX * 10 + posY ) / 1000f ));
	}

	/// <summary>
	/// Convert.ToInt32 throws on non-numeric text. "7" becomes "07", and values of 10 or more are
	/// returned as given.
	/// </summary>
	public static string AddZero_00 (string num) {
		string _returnString = string.Empty;
		int _num = System.Convert.ToInt32 (num);
		if(_num < 10) {
			_returnString += "0";
			_returnString += _num;
		}
		else {
			_returnString = num;
		}
		return _returnString;
	}

	/// <summary>
	/// Groups digits in the current culture, so "1234567" can become "1,234,567". Unparsable text
	/// returns an empty string.
	/// </summary>
	public static string AddComma (string num) {
		int _num = 0;
		string _returnString = string.Empty;
		if(int.TryParse(num, out _num)) {
			_returnString = string.Format ("{0:N0}", _num);
		}
		return _returnString;
	}

} //public class PP_Utils
