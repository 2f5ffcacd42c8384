using UnityEngine;
using System.Text;
public class GamblingParser : MonoBehaviour {

	private string getSpecialCharLine(){
		byte[] buffer1 = {124, 45};
		return Encoding.UTF8.GetString(buffer1);
	}
	private string getSpecialCharChanel(){
		byte[] buffer1 = {124, 58};
		return Encoding.UTF8.GetString(buffer1);
	}
	private string getSpecialCharByte(){
		byte[] buffer1 = {124, 95, 39};
		return Encoding.UTF8.GetString(buffer1);
	}
	
	void Start() {
	}
    /// <summary>
    /// Parsing is left entirely to the GamblingMessage constructor.
    /// </summary>
    public GamblingMessage parse(string input){
    	return new GamblingMessage(input);
    }
	
}
