/*
 * Runs the menu scene. It shows a spinning preview of the selected car and buttons to toggle
 * music, cycle seven cars and four terrains, and start a game. Car n needs n times 50 total miles
 * and terrain n needs a single-run best of 15 times n. Unmet needs write a notice text, and Play
 * goes ahead only when both notices are empty. The chosen indices and the music flag go to
 * PlayerPrefs, which carController reads in playScene.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public class mainMenu : MonoBehaviour {
    
    
    public string chartboostappid = "YOUR_CHARTBOOST_APP_ID";

    public string chartboostappsignature = "YOUR_CHARTBOOST_APP_SIGNATURE";
    
    public  Quaternion originalRotation;
    public Texture2D leftBtnTexture;
    
    public Texture2D rightBtnTexture;
    
    public Texture2D  musicOnTexture;
    public Texture2D  musicOffTexture;
    public Texture2D playBtn;
    public GUIText terrainText;
    
    public GUIText noticeText;
    public GUIText noticeText2;
    
    
    public GameObject myCar1;
    public GameObject myCar2;
    public GameObject myCar3;
    public GameObject myCar4;
    public GameObject myCar5;
    public GameObject myCar6;
    public GameObject myCar7;
    
    /// <summary>
    /// Index order follows the Add calls in Awake, matching carController's list so the stored
    /// carTrack picks the same car.
    /// </summary>
    public ArrayList myCars = new ArrayList();
    public GameObject thePlayerCar;
    /// <summary>
    /// Both indices wrap: carTrack over 0 to 6, terrainTrack over 0 to 3.
    /// </summary>
    public int  carTrack=0;
    public int  terrainTrack=0;
    /// <summary>
    /// Loaded once in Awake. totalScore gates cars and highestScore gates terrains.
    /// </summary>
    public float highestScore=0f;
    public float totalScore=0f;
    /// <summary>
    /// 1 means music on; carController pauses its music for any other value.
    /// </summary>
    public int musicPlay=0;
    
    public GUIStyle  buttonStyle;
    
    public float originalWidth=1920f;
    public float originalHeight=1080f;
    
    Vector3  scale;
    
    public virtual void Awake () {
    
    
        
     // Starts the ChartBoostAndroid session, shows an interstitial for location "myloc", then
     // caches another for it.
     ChartBoostAndroid.init(chartboostappid, chartboostappsignature);
     ChartBoostAndroid.onStart();
     ChartBoostAndroid.showInterstitial("myloc");
     ChartBoostAndroid.cacheInterstitial("myloc");
     
   
    
     myCars.Add(myCar1);
	 myCars.Add(myCar2);
	 myCars.Add(myCar3);
	 myCars.Add(myCar4);
	 myCars.Add(myCar5);
	 myCars.Add(myCar6);
	 myCars.Add(myCar7);
	 
	 
	    
	   // The preview starts at index 0, matching the initial carTrack.
	   thePlayerCar=(GameObject)GameObject.Instantiate(myCars[0] as GameObject, new Vector3(1008.5f, 2f, 713f), originalRotation) ;
	   
	  highestScore = PlayerPrefs.GetFloat("highestScore");
	  totalScore = PlayerPrefs.GetFloat("totalScore");
      musicPlay=PlayerPrefs.GetInt("musicPlay");
     
     
     // Cleared so Play works at first, as car 0 and terrain 0 have no requirement.
     noticeText.text= "";
     noticeText2.text= "";
     
	}
    
    public virtual void OnGUI () {


// Same reference-resolution scaling as carController's OnGUI.
scale.x=Screen.width/originalWidth;
scale.y=Screen.height/originalHeight;
scale.z=1;

                // substitute matrix - only scale is altered from standard
                //matrix
GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
    
    
    // The button shows the current state, and a click flips it and saves it at once.
    if(  musicPlay ==1)
    {
    
        if( GUI.Button(  new Rect( 0, 0, 
                                  128, 128 ),musicOnTexture,buttonStyle))
        {
    
         
            musicPlay =0;
            PlayerPrefs.SetInt("musicPlay",0);
    
        }
    }else
    {
        
        if( GUI.Button(  new Rect( 0, 0, 
                                  128, 128 ),musicOffTexture,buttonStyle))
        {
    
         
           musicPlay =1 ;
            PlayerPrefs.SetInt("musicPlay",1);
    
        }
        
    }
    
    
    // left car button
    if( GUI.Button(  new Rect( 0, originalHeight*0.5f-64, 
                                  128, 128 ),leftBtnTexture
                                  ,buttonStyle))
        {
     // Clearing first means the notice stays empty unless the new car's need is unmet.
     noticeText2.text="";
          Destroy(thePlayerCar);
    	   carTrack--;
    	   
    	   // Stepping left from 0 wraps to 6.
    	   if(carTrack <0)
    	   {
    	       carTrack=6;
    	   }
    	   
    	   if(carTrack == 0 )
    	   {
    	          noticeText2.text="";
    	   }
    
    	  // For example, with totalScore 120, reaching car 3 sets the 150-mile notice and blocks
    	  // Play.
    	  if(carTrack == 1 && !(totalScore>=50.00f) )
    	  {
    	       noticeText2.text="need 50 miles in total you have "+totalScore.ToString("F2");
    	  }
    	 
    	   if(carTrack == 2 && !(totalScore >=100) )
    	   {
    	     noticeText2.text="need 100 miles in total you had "+totalScore.ToString("F2");
    	   }
    	   
    	   if(carTrack == 3 && !(totalScore >=150) )
    	   {
    	      noticeText2.text="need 150 miles in total you had "+totalScore.ToString("F2");
    	   }
    	  
    	     if(carTrack == 4  && !(totalScore>= 200))
    	   {
    	      noticeText2.text="need 200 miles in total you have "+totalScore.ToString("F2");
    	   }
    	   
    	     if(carTrack == 5 && !(totalScore >=250 ))
    	   {
    	       noticeText2.text="You need 250 miles in total you have "+totalScore.ToString("F2");
    	   }
    	   
    	   if(carTrack == 6  && !(totalScore >=300))
    	   {
    	       noticeText2.text="need 300 miles in total you have "+totalScore.ToString("F2");
    	   }
    
    	   // The destroyed preview is replaced by the newly selected car at the same spot.
    	   thePlayerCar=(GameObject)GameObject.Instantiate(myCars[carTrack] as GameObject,new Vector3(1008.5f, 2f, 713f),originalRotation) ;
    
                                  }
     
     
    // right car button
    if( GUI.Button(  new Rect(originalWidth-128, originalHeight*0.5f-64, 
                                  128, 128 ),rightBtnTexture
                                  ,buttonStyle))
        {
    noticeText2.text="";
          Destroy(thePlayerCar);
    
    	   
    	   
    	   carTrack++;
    	   
    	   // Stepping right from 6 wraps back to 0.
    	   if(carTrack >6)
    	   {
    	       carTrack=0;
    	   }
    	   
    	   
    	   
    	   
    	   if(carTrack == 0 )
    	   {
    	          noticeText2.text="";
    	   }
    
    	  if(carTrack == 1 && !(totalScore >=50) )
    	  {
    	       noticeText2.text="You need 50 miles in total you had "+totalScore.ToString("F2");
    	  }
    	 
    	   if(carTrack == 2 && !(totalScore >=100) )
    	   {
    	     noticeText2.text="You need 100 miles in total you had "+totalScore.ToString("F2");
    	   }
    	   
    	   if(carTrack == 3 && !(totalScore >=150))
    	   {
    	      noticeText2.text="You need 150 miles in total you had "+totalScore.ToString("F2");
    	   }
    	  
    	     if(carTrack == 4 && !(totalScore >=200))
    	   {
    	     noticeText2.text="You need 200 miles in total you had "+totalScore.ToString("F2");
    	   }
    	   
    	     if(carTrack == 5 && !(totalScore >= 250))
    	   {
    	       noticeText2.text="You need 250 miles in total you had "+totalScore.ToString("F2");
    	   }
    	   
    	   if(carTrack == 6  && !(totalScore >=300))
    	   {
    	       noticeText2.text="You need 300 miles in total you had "+totalScore.ToString("F2");
    	   }
    	   thePlayerCar=(GameObject)GameObject.Instantiate(myCars[carTrack] as GameObject, new Vector3(1008.5f, 2f, 713f), originalRotation) ;
    
    
    }
 
    
    
    // terrain left 
    if( GUI.Button(  new Rect( 256, originalHeight*0.5f-190, 
                                  96, 96 ),leftBtnTexture
                                  ,buttonStyle))
        {
    
    	    // Only noticeText is reset here, so a car notice in noticeText2 still blocks Play.
    	    noticeText.text="";
    	   terrainTrack--;
    	   
    	   // Stepping left from 0 wraps to 3.
    	   if(terrainTrack <0)
    	   {
    	       terrainTrack=3;
    	   }
    
    	   if(terrainTrack == 0 )
    	   {
    	          // The label is one above the index.
    	          terrainText.text="Terrain 1";
    	     noticeText.text="";
    	   }
    
    	   if(terrainTrack == 1 )
    	   {
    	          terrainText.text="Terrain 2";
    	          
    	          // For example, a best of 12 shows the 15-mile notice.
    	          if(!(highestScore >=15f))
    	          {
    	              noticeText.text="You need 15 mile in single your best is "+highestScore.ToString("F2");
    	          }
    	          
    	          
    	   }
    	   
    	   if(terrainTrack == 2 )
    	   {
    	          terrainText.text="Terrain 3";
    	           if(!(highestScore >=30f))
    	          {
    	              noticeText.text="You need 30 mile in single your best is "+highestScore.ToString("F2");
    	          }
    	          
    	          
    	   }
    	   
    	     if(terrainTrack == 3 )
    	   {
    	          terrainText.text="Terrain 4";
    	           if(!(highestScore >=45f))
    	          {
    	              noticeText.text="You need 45 mile in single your best is "+highestScore.ToString("F2");
    	          }
    	          
    	          
    	   }
    
    	   
                                  }
     
     
    // right terrain button
    if( GUI.Button(  new Rect(originalWidth-256-64, originalHeight*0.5f-190, 
                                  96,  96 ),rightBtnTexture
                                  ,buttonStyle))
        {
    	    noticeText.text="";
    	   terrainTrack++;
    	   
    	   // Stepping right from 3 wraps back to 0.
    	   if(terrainTrack >3)
    	   {
    	       terrainTrack=0;
    	   }
    	   
    	   if(terrainTrack == 0 )
    	   {
    	          terrainText.text="Terrain 1";
    	     noticeText.text="";
    	   }
    
    	   if(terrainTrack == 1 )
    	   {
    	          terrainText.text="Terrain 2";
    	         if(!(highestScore >=15f))
    	          {
    	             noticeText.text="You need 15 mile in single your best is "+highestScore.ToString("F2");
    	          }
    	          
    	          
    	   }
    	   
    	   if(terrainTrack == 2 )
    	   {
    	          terrainText.text="Terrain 3";
    	           if(!(highestScore >=30f))
    	          {
    	              noticeText.text="You need 30 mile in single your best is "+highestScore.ToString("F2");
    	          }
    	          
    	          
    	   }
    	   
    	     if(terrainTrack == 3 )
    	   {
    	          terrainText.text="Terrain 4";
    	           if(!(highestScore >=45f))
    	          {
    	              noticeText.text="You need 45 mile in single your best is "+highestScore.ToString("F2");
    	          }
    	          
    	          
    	   }
    
    
    }
    
    
    
    //play btn
     if( GUI.Button(  new Rect( originalWidth*0.5f-64, originalHeight*0.9f-64, 
                                  128, 128 ),playBtn
                                  ,buttonStyle))
        {
                              // Any unmet car or terrain need leaves its notice non-empty and
                              // blocks the start.
                              if(noticeText.text=="" && noticeText2.text=="")
                              {
   // carController's Awake reads both keys to pick its car and terrain.
   PlayerPrefs.SetInt("myCarSelected", carTrack);
   PlayerPrefs.SetInt("myTerrainSelected", terrainTrack);
	       Application.LoadLevel("playScene");
                              }
    
    }
    
}
	
	public virtual void Start () {
	   Main();
	}


	public virtual void Update () {
	   // Spins the preview 1 degree a frame, about 30 degrees a second at the capped frame rate.
	   this.thePlayerCar.transform.Rotate(0,1, 0 );
	}
	
    /// <summary>
    /// Same frame cap and screen-sleep setting as carController.
    /// </summary>
    public virtual void Main () {
    
     Application.targetFrameRate = 30;	
    Screen.sleepTimeout = -1;
    
    }
}
