/*
 * Runs the driving scene. Awake reads the stored car, terrain and music choices and spawns the
 * chosen terrain and player car. Each running frame, Update raises speed and difficulty, then
 * steers and moves the car, chains terrain pieces, spawns and culls enemies, moves the camera and
 * shows distance as z/1000 miles. The static frameCount and isGameRunning are shared with
 * carCollider, which clears both on a hit. Update then adds the run's distance to the totals in
 * PlayerPrefs and returns to mainMenu about 30 frames later.
 */
using System.Collections;
using UnityEngine;

[System.Serializable]
public class carController : MonoBehaviour {
    
    public GUIStyle  buttonStyle;
    /// <summary>
    /// Rotation passed to every Instantiate call in this class.
    /// </summary>
    public  Quaternion originalRotation;
    public Texture2D mainMenuTexture;
    
    public Texture2D musicOnTexture;
    public Texture2D musicOffTexture;
    
    public GUIText myScoreText;
    public AudioClip myMusic1;

    public GameObject carForCamera;
    
    public GameObject myCar1;
    public GameObject myCar2;
    
    public GameObject myCar3;
    public GameObject myCar4;
    public GameObject myCar5;
    
    public GameObject myCar6;
    public GameObject myCar7;
    
    public GameObject myEnemy1;
    public GameObject myEnemy2;
    
    public GameObject myEnemy3;
    public GameObject myEnemy4;
    public GameObject myEnemy5;
    
    public GameObject myEnemy6;
    public GameObject myEnemy7;
    public GameObject myTerrain1;
    public GameObject myTerrain2;
    public GameObject myTerrain3;
    public GameObject myTerrain4;
    
    /// <summary>
    /// Each list's index matches the order of the Add calls in Awake, and the stored selection
    /// indices are looked up by that index.
    /// </summary>
    public ArrayList myCars = new ArrayList();
    public ArrayList myTerrains = new ArrayList();
    public ArrayList myEnemy = new ArrayList();
    
    public GameObject thePlayerCar;
    public GameObject myTerrain;
    public GameObject myTerrainOld;
    /// <summary>
    /// Awake sets this to a small positive value so the carSpeed &gt; 0 guard in Update lets it
    /// ramp toward carMaxSpeed.
    /// </summary>
    public float carSpeed = 15f;
    public float carMaxSpeed = 1.5f;
    [System.NonSerialized]
    static public int frameCount=0;
    [System.NonSerialized]
static  public   bool isGameRunning = true;
    
    /// <summary>
    /// Terrain index read from PlayerPrefs in Awake, reused by terrainHandling for every new piece.
    /// </summary>
    public int myTerrainTrack=1;
    /// <summary>
    /// Minimum z distance the car must cover between enemy spawns, lowered by Update as frameCount
    /// grows.
    /// </summary>
    public int diffMin=200;
    public float lastZPos=0;
    /// <summary>
    /// Every spawned enemy is added here so moveAllObjects can destroy those that fall behind the
    /// car.
    /// </summary>
    public ArrayList enemyArr = new ArrayList();
    /// <summary>
    /// Reference resolution that the GUI layout is written for, and that OnGUI scales from.
    /// </summary>
    public float originalWidth=1920f;
    public float originalHeight=1080f;
    
    Vector3  scale;
	    
	public virtual void Awake () {
    
    int  musicPlayValue = PlayerPrefs.GetInt("musicPlay");
    // The clip is started even when music is off, then paused below unless musicPlay is 1.
    if(audio.isPlaying==false)
        {
            audio.clip= myMusic1;
            audio.Play();
        }
    
    
    if(musicPlayValue!=1)
    {
        audio.Pause();
    }
    
    carSpeed=0.001f;
	   myCars.Add(myCar1);
	   myCars.Add(myCar2);
	   myCars.Add(myCar3);
	   myCars.Add(myCar4);
	   myCars.Add(myCar5);
	   myCars.Add(myCar6);
	   myCars.Add(myCar7);
	   
	   
	   myEnemy.Add(myEnemy1);
	   myEnemy.Add(myEnemy2);
	   myEnemy.Add(myEnemy3);
	   myEnemy.Add(myEnemy4);
	   myEnemy.Add(myEnemy5);
	   myEnemy.Add(myEnemy6);
	   myEnemy.Add(myEnemy7);
	   
	   myTerrains.Add(myTerrain1);
	   myTerrains.Add(myTerrain2);
	   myTerrains.Add(myTerrain3);
	   myTerrains.Add(myTerrain4);

    // PlayerPrefs.GetInt returns 0 for a missing key, so without a stored choice the first terrain
    // and car are used.
    myTerrainTrack=PlayerPrefs.GetInt("myTerrainSelected");
	   myTerrain =(GameObject)GameObject.Instantiate(myTerrains[myTerrainTrack] as GameObject, new Vector3(0f,0f,0f),  originalRotation) ;
	    
            int  myCarTrack=PlayerPrefs.GetInt("myCarSelected");
	   // The spawn x of 1012.5 lies inside the 1009.5 to 1015.5 band that handlePlayerCar keeps
	   // the car in.
	   thePlayerCar=(GameObject)GameObject.Instantiate(myCars[myCarTrack] as GameObject, new Vector3(1012.5f, 2f, 9f), originalRotation) ;
	   // Statics keep their values across scene loads, so the run state must be reset here; Start
	   // repeats the same reset.
	   frameCount=0;
	   carMaxSpeed=1;
	   lastZPos=0;
	   diffMin=150;
	   isGameRunning=true;
	   
	  
	}
	
	public virtual void Start () {

	   frameCount=0;
	   carMaxSpeed=1;
	   lastZPos=0;
	   diffMin=150;
	   isGameRunning=true;
	   Main();
	}
    
    public virtual void OnGUI () {


// Scales the 1920x1080 layout to the real screen. At 1280x720 the scale is about 0.667, so the
// 160-pixel button draws at about 107 pixels.
scale.x=Screen.width/originalWidth;
scale.y=Screen.height/originalHeight;
scale.z=1;

                // substitute matrix - only scale is altered from standard
                //matrix
GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, scale);
    
    // Leaves for the menu at once, without the score saving that the game-over path in Update
    // does.
    if(GUI.Button(  new Rect( 0, 0, 
                                  160, 160 ),mainMenuTexture
                                  ,buttonStyle))
        {
    
         
           
	       Application.LoadLevel("mainMenu");
    
    }

}
    
    
    public virtual void terrainHandling() {
    
    float zPos=0;
    
    // A new piece is spawned while the car is between 900 and 1200 units past the current piece's
    // origin. For example, with the piece at z 0 and the car at z 901, the next piece goes to z
    // 1980, and the car then sits far below the new window, so one piece is spawned per pass.
    if(thePlayerCar.transform.position.z > myTerrain.transform.position.z+900)
    {
        if(thePlayerCar.transform.position.z <  myTerrain.transform.position.z+1200)
        {
            zPos=myTerrain.transform.position.z;
            
            myTerrainOld=myTerrain;
            
            myTerrain =(GameObject)GameObject.Instantiate(myTerrains[myTerrainTrack] as GameObject, new Vector3(0f, 0f, zPos+1980), originalRotation) ;
        }
    }
    
    // Only one earlier piece is remembered. It is destroyed once the car is 2200 past its origin,
    // before the next replacement at 2880 past it.
    if(myTerrainOld!=null)
    {
        
        if(thePlayerCar.transform.position.z > myTerrainOld.transform.position.z+2200 )
        {
            
            Destroy(myTerrainOld);
        }
    }
}
    
    
    public virtual void handlePlayerCar () {
    
    float moveX = Input.GetAxis("Horizontal") * -1 ;
    
    // On phones, tilt replaces the keyboard axis.
    if(Application.platform == RuntimePlatform.Android
       || Application.platform == RuntimePlatform.IPhonePlayer)
    {
          moveX=Input.acceleration.x*-1;
    }


    // The two negations cancel, so full input turns the car by 6 degrees a frame.
    thePlayerCar.transform.Rotate(0, -moveX * 6 , 0 );
    
    // Clamps the raw y component of the rotation quaternion to plus or minus 0.12, which for a
    // pure yaw is about 13.8 degrees.
    if(thePlayerCar.transform.rotation.y > 0.12f )
    {
        Quaternion rotation = thePlayerCar.transform.rotation;
        rotation.y=0.12f;
        thePlayerCar.transform.rotation = rotation;
    }

    if(thePlayerCar.transform.rotation.y < -0.12f )
    {
        Quaternion rotation = thePlayerCar.transform.rotation;
        rotation.y=-0.12f;
        thePlayerCar.transform.rotation = rotation;
    }
   

    Vector3 forward = thePlayerCar.transform.TransformDirection(Vector3.forward);
    
    // Sideways motion is forward.x times 10 times carSpeed, while forward motion ignores heading.
    // With carSpeed 1 at 30 frames a second, z advances 1 unit per frame.
    thePlayerCar.transform.position=  new Vector3(thePlayerCar.transform.position.x+ forward.x*30*(this.carSpeed/3)*Time.deltaTime,
                                                     thePlayerCar.transform.position.y,
                                                     thePlayerCar.transform.position.z+ 30*this.carSpeed*Time.deltaTime);

    
    // Past 1009.5 or 1015.5 the car is pulled back to 1009.9 or 1015.1, keeping it on the road
    // band.
    if(thePlayerCar.transform.position.x < 1009.5)
    {
        Vector3 position = thePlayerCar.transform.position;
        position.x=1009.9f;
        thePlayerCar.transform.position = position;
        
    }
    
    if(thePlayerCar.transform.position.x > 1015.5)
    {
        Vector3 position = thePlayerCar.transform.position;
        position.x=1015.1f;
        thePlayerCar.transform.position = position;
        
    }
    
    // Near an edge, a yaw that points further out is eased back by 0.03 per frame, and snapped to
    // 0 once within 0.01.
    if(thePlayerCar.transform.position.x < 1010)
    {
        if(thePlayerCar.transform.rotation.y < -0.01f)
        {
            Quaternion rotation = thePlayerCar.transform.rotation;
            rotation.y+=0.03f;
            thePlayerCar.transform.rotation = rotation;
        }else if (thePlayerCar.transform.rotation.y < 0.0f)
        {
            Quaternion rotation = thePlayerCar.transform.rotation;
            rotation.y = 0;
            thePlayerCar.transform.rotation = rotation;
        }
    }
    
    if(thePlayerCar.transform.position.x > 1015)
    {
        if(thePlayerCar.transform.rotation.y > 0.01f)
        {
            Quaternion rotation = thePlayerCar.transform.rotation;
            rotation.y-=0.03f;
            thePlayerCar.transform.rotation = rotation;
        }else if (thePlayerCar.transform.rotation.y > 0.0f)
        {
            Quaternion rotation = thePlayerCar.transform.rotation;
            rotation.y = 0;
            thePlayerCar.transform.rotation = rotation;
        }
    }
    
    
    
}
    
    
    public virtual void generateEnemy () {
    
    // With diffMin 150 and lastZPos 0, the first wave comes once the car passes z 150.
    if(thePlayerCar.transform.position.z-lastZPos > diffMin )
     {
        lastZPos=thePlayerCar.transform.position.z;
        // Random.Range with int arguments excludes the upper bound, so this gives 0..6.
        int  numOfEnemy = Random.Range(0, 7);

        // Each enemy index has its own fixed spawn height, repeated in the two branches below.
        float  yaxis= 0;

        if(numOfEnemy==0)
        {
            yaxis= -0.1303984f;
        }else if(numOfEnemy==1)
        {
            yaxis= 0.6389958f;
        }else if(numOfEnemy==2)
        {
            yaxis= 0.8334107f;
        }else if(numOfEnemy==3)
        {
            yaxis= 0;
        }else if(numOfEnemy==4)
        {
            yaxis= 0.6388005f;
        }else if(numOfEnemy==5)
        {
            yaxis= 0;
        }else if(numOfEnemy==6)
        {
            yaxis= 1.059613f;
        }
        
       // Enemies spawn 180 units ahead, in the player's current lane.
       GameObject gameObj= (GameObject)GameObject.Instantiate(myEnemy[numOfEnemy] as GameObject, new Vector3(thePlayerCar.transform.position.x,yaxis,thePlayerCar.transform.position.z+180f), originalRotation) ;
       
        // The tag is what moveAllObjects checks before handling an object.
        gameObj.tag="enemy";
        
        enemyArr.Add(gameObj);
        
        
        
       // With the car in the middle band, only the one enemy is spawned.
       if(gameObj.transform.position.x >= 1010 && gameObj.transform.position.x <= 1014 )
       {
           return;
       }
       
       // Otherwise there is a 50 percent chance of a second enemy in another lane.
       if(Random.Range(0, 100) <50)
           
       {
            // A car at the left edge gets its second enemy at x 1012 or 1014. A car at the right
            // edge gets it at 1012 or 1009.
            if(gameObj.transform.position.x < 1010 )
            {
                
                
                int xPos=0;
                
                  if(Random.Range(0, 100) <50)
                  {
                     xPos=1012;
                  }else
                  {
                     xPos=1014;
                  }
                
                 int  numOfEnemy1 = Random.Range(0, 7);

        float  yaxis1= 0;

        if(numOfEnemy1==0)
        {
            yaxis1= -0.1303984f;
        }else if(numOfEnemy1==1)
        {
            yaxis1= 0.6389958f;
        }else if(numOfEnemy1==2)
        {
            yaxis1= 0.8334107f;
        }else if(numOfEnemy1==3)
        {
            yaxis1= 0;
        }else if(numOfEnemy1==4)
        {
            yaxis1= 0.6388005f;
        }else if(numOfEnemy1==5)
        {
            yaxis1= 0;
        }else if(numOfEnemy1==6)
        {
            yaxis1= 1.059613f;
        }

        
       GameObject gameObj1=(GameObject)GameObject.Instantiate(myEnemy[numOfEnemy1] as GameObject, new Vector3( xPos,yaxis1,thePlayerCar.transform.position.z+180f), originalRotation) ;
        gameObj1.tag="enemy";
        enemyArr.Add(gameObj1);
    }else
    {
        
        
          int xPos=0;
                
                  if(Random.Range(0, 100) <50)
                  {
                     xPos=1012;
                  }else
                  {
                     xPos=1009;
                  }
                
                   int  numOfEnemy1 = Random.Range(0, 7);

        float  yaxis1= 0;

        if(numOfEnemy1==0)
        {
            yaxis1= -0.1303984f;
        }else if(numOfEnemy1==1)
        {
            yaxis1= 0.6389958f;
        }else if(numOfEnemy1==2)
        {
            yaxis1= 0.8334107f;
        }else if(numOfEnemy1==3)
        {
            yaxis1= 0;
        }else if(numOfEnemy1==4)
        {
            yaxis1= 0.6388005f;
        }else if(numOfEnemy1==5)
        {
            yaxis1= 0;
        }else if(numOfEnemy1==6)
        {
            yaxis1= 1.059613f;
        }

                 
       GameObject gameObj1=(GameObject)GameObject.Instantiate(myEnemy[numOfEnemy1] as GameObject, new Vector3( xPos,yaxis1,thePlayerCar.transform.position.z+180f), originalRotation) ;
       
        gameObj1.tag="enemy";
        
        enemyArr.Add(gameObj1);
        
        
      }
     }
       
     }
    }
    
    
    public virtual void moveAllObjects () {
    
        int i;
        for(i=0;i < enemyArr.Count ;i++)
        {
            GameObject  gameObj=enemyArr[i] as GameObject;
            
            
            
	        // Destroyed Unity objects compare equal to null, so entries destroyed elsewhere are
	        // skipped.
	        if (gameObj!=null)
         {
            
             
                 if(gameObj.tag =="enemy")
                 {
         
              gameObj.transform.position=new Vector3 (gameObj.transform.position.x, gameObj.transform.position.y,gameObj.transform.position.z);
         
                 }
            if(gameObj!=null)
            {
                // Enemies more than 15 behind the car are removed.
                if(gameObj.transform.position.z < thePlayerCar.transform.position.z-15)
                {
                     Destroy(gameObj);
                     // Decrementing i makes the loop check again the element that moved into this
                     // slot. For example, a removal at i 2 rechecks the former index 3 as index 2.
                     enemyArr.RemoveAt(i--);
                }
             
             
         }
            
            
         }
        }
    }
    
    
    public virtual void Update () {
      if(isGameRunning==true)
      {
      
      
          // Speed grows by 0.005 a frame, so going from 0.001 to 1 takes about 200 frames. It can
          // overshoot the cap by up to one step.
          if(carSpeed > 0 )
          {
              if(carSpeed<this.carMaxSpeed)
              {
              carSpeed+=0.005f;
              }
              
          }
          
          frameCount++;
      
          // These are separate ifs, not else-ifs, so later thresholds override earlier ones. At
          // frameCount 2500, diffMin ends at 100 and carMaxSpeed at 2, and diffMin stops falling
          // at 80.
          if(frameCount>500)
          {
            diffMin=130;
          }if(frameCount>1000)
          {
            this.carMaxSpeed=1.5f;
            diffMin=110;
          }if(frameCount>2000)
          {
            this.carMaxSpeed=2f;
            diffMin=100;
          }if(frameCount>3000)
          {
            this.carMaxSpeed=2.5f;
             diffMin=80;
          }if(frameCount>4000)
          {
            this.carMaxSpeed=3f;
          }if(frameCount>5000)
          {
           this.carMaxSpeed=3.5f; 
          }
      
           // The first 20 frames are enemy-free.
           if(frameCount > 20 )
           {
              generateEnemy();
           }
          
          // The car is moved before the terrain, culling and camera checks, so they all use this
          // frame's car position.
          handlePlayerCar();
      terrainHandling();
          moveAllObjects();
     
     // The camera keeps its own x and sits 2.5 above and 7 behind the car.
     carForCamera.transform.position=new Vector3(carForCamera.transform.position.x,
                                                 thePlayerCar.transform.position.y+2.5f,
                                                 thePlayerCar.transform.position.z-7);
     
     // For example, z 1234.5 shows as 1.23.
     float z = thePlayerCar.transform.position.z;
     z /=1000;
     
     myScoreText.text= "miles :- "+ z.ToString("F2");
    
     
    }else
    {
    
         // frameCount is 0 only on the first frame after carCollider's reset, since it is
         // incremented right after. For example, a run of 2.5 with a stored total of 10 stores
         // 12.5.
         if(frameCount == 0 )
         {
      float highestScore = PlayerPrefs.GetFloat("highestScore");
      float  totalScore =PlayerPrefs.GetFloat("totalScore");
     
     
     
     float dist = thePlayerCar.transform.position.z;
     dist /=1000;
     
     if(highestScore < dist)
     {
         PlayerPrefs.SetFloat("highestScore", dist);
     }
     
     
     totalScore+=dist;
     
      PlayerPrefs.SetFloat("totalScore", totalScore);
     
    }
      frameCount++;
      // Increments start from 0, so the menu loads on the 31st frame after the hit.
      if(frameCount > 30)
      {
         Application.LoadLevel("mainMenu");
      }
    }
	}
	
    public virtual void Main () {
    
	 // Difficulty is counted in frames, so the 30-frame cap sets its pace in seconds. A timeout of
	 // -1 keeps the screen from sleeping.
	 Application.targetFrameRate = 30;	
    Screen.sleepTimeout = -1;
    
	}
}
