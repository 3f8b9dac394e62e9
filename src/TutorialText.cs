/*
 * Reveals a label's text one character at a time: ShowText saves the full text and clears the
 * label, then a coroutine rebuilds the text step by step.
 */
using UnityEngine;
using System.Collections;

public class TutorialText : MonoBehaviour
{
	public dfLabel TextToShow;	
	private string text;
	private char[] textlist;
	private float speed = 0.03f;

	public void ShowText()
	{
		textlist = TextToShow.Text.ToCharArray();
		text = string.Empty;
		TextToShow.Text = text;
		StartCoroutine(TextAnimation());
	}
	
	IEnumerator TextAnimation()
	{      
		for (int i = 0; i < textlist.Length; i++)
		{
			// Text has length i at this point, so Insert at i appends. Spaces add no wait, periods
			// wait 7 × 0.03 = 0.21 s, and other characters wait 0.03 s.
			text = text.Insert(i, textlist[i].ToString());
						
			TextToShow.Text = text;
			
			if (textlist[i] == ' ')
			{				
				continue;
			}
			else if (textlist[i] == '.')
			{
				yield return new WaitForSeconds(speed * 7);
			}
			else
			{
				yield return new WaitForSeconds(speed);	
			}
		}
		
		yield return 0;
	}
}
