/*
 * parse wraps the input in a new GamblingMessage. Each private helper builds a short string from a
 * fixed UTF-8 byte array.
 */
using UnityEngine;
using System.Text;
public class GamblingParser : MonoBehaviour {

	private string getSpecialCharLine(){
		return Encoding.UTF8.GetString(new byte[] {124, 45});
	}
	private string getSpecialCharChanel(){
		return Encoding.UTF8.GetString(new byte[] {124, 58});
	}
	private string getSpecialCharByte(){
		return Encoding.UTF8.GetString(new byte[] {124, 95, 39});
	}
	
	void Start() {
	}
    public GamblingMessage parse(string input){
    	return new GamblingMessage(input);
    }
	
}
