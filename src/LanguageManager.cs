/*
 * Reads the device language and swaps text, fonts and sprites across UI hierarchies. Awake stores
 * the instance, keeps it across scenes, asks the Android activity for a language code, and indexes
 * sprites from nine Resources folders in spriteArr and in ht. getLanguageType maps that code to
 * internal numbering, which getLanguageText and changeTextPart use to choose table text and
 * replacement sprites. Callers reach it through _instance, which Awake must set before their Start
 * runs.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System;

public class LanguageManager : MonoBehaviour
{
	public static LanguageManager _instance;
	private static int changeType=2;//0英语 1中文 2 翻译英语
	public bool isChinese;
	public Font font;
	public int languagType = 1;
	public Sprite[] spriteArr;
	
	public Hashtable ht;
	void Awake()
	{
	    _instance=this;
	    DontDestroyOnLoad(gameObject);
	    print("====Awake===000=");
	    ht=new Hashtable();
	    
		using (AndroidJavaClass jc = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
		{
			using (AndroidJavaObject jo = jc.GetStatic<AndroidJavaObject>("currentActivity"))
			{
				languagType=jo.Call<int>("getLanguageType");
			}
		}
		
		string[] pathList=new string[]{"languageRes/Dialog_box","languageRes/GamePlayControllersUI","languageRes/Instructions",
		"languageRes/level selection","languageRes/remaing","languageRes/Select_Scene","languageRes/setting","languageRes/shop","languageRes/weapon and health selection"};
		for(int zz=0;zz<pathList.Length;zz++)
		{
		    UnityEngine.Object[] loaded=Resources.LoadAll(pathList[zz], typeof(Sprite));
            // Each folder's sprites are appended after those already loaded: start is the current
            // length, so 3 sprites following 5 fill slots 5 to 7.
            int start=zz==0?0:spriteArr.Length;
            Array.Resize(ref spriteArr,start+loaded.Length);
            for(int i=0;i<loaded.Length;i++)
            {
                spriteArr[start+i]=(Sprite)loaded[i];

                // Keys combine name and texture size, such as "btn_120_40", so same-named sprites
                // of different sizes stay separate; Hashtable.Add throws if two loaded sprites
                // share name and size.
                string strkey=spriteArr[start+i].name+"_"+spriteArr[start+i].textureRect.width+"_"+spriteArr[start+i].textureRect.height;
                ht.Add(strkey,spriteArr[start+i]);
            }
		    
		}
	}
	
	// Use this for initialization
	void Start ()
	{
  
	}
	
	// Update is called once per frame
	void Update ()
	{
		
	}
	
	public static int getLanguageType()
	{
		// Maps the native code to internal numbering: native 10 returns 4, native 1 returns 1, and
		// any unlisted code falls back to 2.
		if (_instance.languagType == 1)
		{
			return 1;//1 中文
		} else if (_instance.languagType == 0)
		{
			return 2;//2 英语
		} else if (_instance.languagType == 2)
		{
			return 3;//3 韩国
		} else if (_instance.languagType == 10)
		{
			return 4;//4 法国
		} else if (_instance.languagType == 9)
		{
			return 5;//5 德国
		} else if (_instance.languagType == 3)
		{
			return 6;//6 日语
		} else if (_instance.languagType == 13)
		{
			return 7;//7 葡萄牙
		} else if (_instance.languagType == 8)
		{//8 俄语
			return 8;
		}
		else { return 2;}
	}
	
	//获得翻译的文字
	public static string getLanguageText(string str)
	{
		string changstr=str;
		int type=getLanguageType();
		// Looks for a row whose column changeType (2) equals str; language type 1 returns column 1
		// of that row, any other type returns column 2. Text with no matching row comes back
		// unchanged.
		for(int i=0;i<LanguageConfig.languageArray.GetLength(0);i++)
		{
			if(str.Equals(LanguageConfig.languageArray[i,changeType]))
			{
				if(changeType==2)
				{
					if(type!=1)
					{
						changstr=LanguageConfig.languageArray[i,2];
						break;
					}
					else
					{
						changstr=LanguageConfig.languageArray[i,type];
						break;
					}
					
				}
				else
				{
					
					if(type==3)
					{
						changstr=LanguageConfig.arlarr[i];
						break;
					}
					else
					{
					    changstr=LanguageConfig.languageArray[i,type];
						break;
					}
				}
			}
		}
		return changstr;
	}
	
	//翻译
	public void changeText()
	{
		changeTextPart(GameObject.Find("Canvas"));
	}
	
	//翻译
	public void changeTextPart(GameObject gopart)
	{
	    int ty=1;
		// Since changeType is 2, ty becomes 2, so nothing changes when getLanguageType reports 2,
		// including any unlisted native code.
		if(changeType==2)
		{
			ty=2;
		}
		
	    if(getLanguageType()==ty)
	    {
	    	return;
	    }
	
		// Passing true includes inactive children, so hidden panels are changed too. The checks
		// are chained: Text first, then Image, then a SpriteSwap Button.
		Transform[] ts=gopart.transform.GetComponentsInChildren<Transform>(true);
		for(int i=0;i<ts.Length;i++)
		{
			if(ts[i].GetComponent<Text>())
			{
				Text mt=ts[i].GetComponent<Text>();
				mt.font=font;
				mt.text=getLanguageText(mt.text);
			}
			else if(ts[i].GetComponent<Image>())
			{
				changeEnglishImage(ts[i].GetComponent<Image>());
			}
			else if(ts[i].GetComponent<Button>() != null && ts[i].GetComponent<Button>().transition == Selectable.Transition.SpriteSwap)
			{
				// SpriteState is a struct, so ss is a copy; its edits only reach the button once
				// assigned back to spriteState.
				SpriteState ss = ts[i].GetComponent<Button>().spriteState;
				if(ss.highlightedSprite != null)
				{
				    string strkeyx=ss.highlightedSprite.name+"_"+ss.highlightedSprite.textureRect.width+"_"+ss.highlightedSprite.textureRect.height;
					if(ht.Contains(strkeyx))
					{
						ss.highlightedSprite=(Sprite)ht[strkeyx];
					}
				}
				
				if(ss.pressedSprite != null)
				{
					string strkey=ss.pressedSprite.name+"_"+ss.pressedSprite.textureRect.width+"_"+ss.pressedSprite.textureRect.height;
					if(ht.Contains(strkey))
					{
						ss.pressedSprite=(Sprite)ht[strkey];
					}
				}
				if(ss.disabledSprite != null )
				{
					string strkeyy=ss.disabledSprite.name+"_"+ss.disabledSprite.textureRect.width+"_"+ss.disabledSprite.textureRect.height;
					if(ht.Contains(strkeyy))
					{
						ss.disabledSprite=(Sprite)ht[strkeyy];
					}
				}
			
				ts[i].GetComponent<Button>().spriteState = ss;
			}
		}
		
	}
	
	public void changeEnglishImage(Image img)
	{
		if(img.sprite == null)
		{
			return;
		}
		// Matches by name alone; the first array sprite with that name wins, whatever its size.
		for(int i=0;i<spriteArr.Length;i++)
		{
			if(spriteArr[i].name.Equals(img.sprite.name))
			{
				img.sprite=spriteArr[i];
				return;
			}
		}
	}
		
		
}
