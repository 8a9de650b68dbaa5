/*
 * Runs a battle speed button that cycles Time.timeScale through 3, 4 and 5 and swaps the button
 * sprite to match. The struct maps a speed value to a sprite name and resizes the sprite to its
 * atlas entry. The click handler gates steps 4 and 5 behind feature-open checks, then stores the
 * result in the static GameScale so that the next instance's Start restores it.
 */
using UnityEngine;
/// <summary>
/// 设置按钮贴图
/// </summary>
public struct BtnSpeedImg
{
     public const string One = "战斗_1";
     public const string Double = "战斗_2";
     public const string Triple = "战斗_3";

     public static void SetBtnImg(UISprite BtnSpeed,float Speed)
     {
          // Only 3, 4 and 5 set a name; any other speed keeps the current sprite, but width and
          // height are still reset from the atlas entry it points at.
          if (Speed == 3)
               BtnSpeed.spriteName = One;
          else if(Speed == 4)
               BtnSpeed.spriteName = Double;
          else if(Speed == 5)
               BtnSpeed.spriteName = Triple;
          UISpriteData atlasSprite = BtnSpeed.GetAtlasSprite();
          BtnSpeed.width = atlasSprite.width;
          BtnSpeed.height = atlasSprite.height;
     }
}


public class UIBtnSpeed : UIBase {
     /// <summary>
     /// 设置成双倍速
     /// </summary>
     public bool IsOpenTwice;

     /// <summary>
     /// 设置成三倍速
     /// </summary>
     public bool IsOpenThree;

     public UISprite LabSpeed;

     /// <summary>
     /// Lets the locked triple-speed message show once per Start; after that, clicks at 4 with the
     /// feature still closed drop straight back to 3.
     /// </summary>
     bool isShowInfo;

     public OnBack onBack;

     void Start() {
          isShowInfo = true;
          Time.timeScale = GameScale;
          IsShow = true;
          SetLable(GameScale);
     }

     /// <summary>
     /// Static, so the chosen speed outlives this component and is applied to Time.timeScale by the
     /// next Start; it starts at 3.
     /// </summary>
     public static float GameScale = 3;

     public UIBtnSpeed() {
     }

     void OnClick() {
          // Cycle 3 -> 4 -> 5 -> 3. Example: at 3 with double speed unlocked, a click raises
          // timeScale to 4, then the sprite and GameScale follow and onBack fires.
          if (Time.timeScale == 3) {
               if (!IsOpenTwice) {
                    if (!InfoUIHelper.IsOpenFun(OpenFunType.TwiceSp)) {
                         OpenFunItem fun = Global.GetInstance().openFunData.GetOpenFun((int)OpenFunType.TwiceSp);
                         if (fun != null) {
                              UIAlter.ShowInfo(fun.Intro + "二倍速");
                         }
                         else {
                              UIAlter.ShowInfo("战斗加速功能暂未开启");
                         }
                         return;
                    }
                    IsOpenTwice = true;
               }
               Time.timeScale++;               
          }
          else if(Time.timeScale==4) {
               if (!IsOpenThree) {
                    if (!InfoUIHelper.IsOpenFun(OpenFunType.ThreeSp, false)) {
                         if (isShowInfo) {
                              isShowInfo = false;
                              OpenFunItem fun = Global.GetInstance().openFunData.GetOpenFun((int)OpenFunType.ThreeSp);
                              if (fun != null) {
                                   UIAlter.ShowInfo(fun.Intro + "三倍速");
                              }
                              else {
                                   UIAlter.ShowInfo("战斗加速功能暂未开启");
                              }
                              return;
                         }
                         Time.timeScale = 3;
                    }
                    else {
                         IsOpenThree = true;
                         Time.timeScale++;
                    }
               }
               else
                    Time.timeScale++;
          }
          else if(Time.timeScale==5)
               Time.timeScale = 3;
          
               SetLable(Time.timeScale);
          GameScale = Time.timeScale;
          if (onBack != null)
               onBack();
     }

     public void SetLable(float Scale) {
          BtnSpeedImg.SetBtnImg(LabSpeed, Scale);
     }
}
