/*
 * Translates every UILabel under this object, inactive ones included, once the language parser
 * reaches phase 3. Each label's current text is the lookup key, and the parser's word replaces it.
 */
using System.Collections;
using UnityEngine;

namespace GartaLin
{

    public class ApplySystemLanguage : MonoBehaviour
    {
		#region new
	    // Use this for initialization
		void Start()
		{
			this.StartCoroutine("PostStart");
		}

        IEnumerator PostStart()
        {
			while (LanguageXmlParser.ParsingPhase != 3)
			{
				yield return null;
			}
			
            UILabel[] labelComponents = this.GetComponentsInChildren<UILabel>(true);
            
            foreach (UILabel uiLabel in labelComponents)
            {
                uiLabel.text = LanguageXmlParser.GetWord(uiLabel.text);
            }
        }
		#endregion

		// Update is called once per frame
		void Update()
		{
	
		}
	}
}
