/*
 * Lets the player choose joystick or finger control, stores the choice in PlayerPrefs, and reports
 * whether the build is the cut version. Both static properties cache their value after the first
 * read. On mac builds the control choice is hidden.
 */
using UnityEngine;
using UnityEngine.UI;

public class Settings :Main {

    public Toggle IsJoystick;
    public Toggle IsHand;

    private static bool _isCuttedVersion;

    private static AMConfigsParser.AMBuildParams buildParameters;

    private static ControllerType _currentController = 0;

    protected override void Start()
    {
        base.Start();

        CheckBuildParams();

        if (AMConfigsParser.AMParseJsonConfig.GetAMBuildParams().platform == "mac")
        {
            // Mac builds hide the whole toggle group and set neither toggle.
            IsHand.group.gameObject.SetActive(false);

            return;
        }

        print(currentController.ToString());
        if (currentController == ControllerType.Finger)
        {
            IsHand.isOn = true;

        }
        else
        {
            IsJoystick.isOn = true;
        }

    }

    public void JoystickSelect(bool value)
    {
        // Toggles in a group also fire with false when switched off, so only the newly selected
        // toggle changes the setting.
        if (value == true)
            currentController = ControllerType.Joystick;
    }
 
    public void FingerSelect(bool value)
    {
        if (value == true)
            currentController = ControllerType.Finger;
        
    }
   

    public static bool isCuttedVersion
    {
        get
        {
            CheckBuildParams();



            // Worked out on first access only, then the cached answer is returned. It is true only
            // for a mac build with free payment.
            if (buildParameters == null)
            {
                buildParameters = AMConfigsParser.AMParseJsonConfig.GetAMBuildParams();

                if (buildParameters.platform == "mac"   && buildParameters.payment == "free")
                {
                     _isCuttedVersion = true;
                }
                else
                {
                    _isCuttedVersion = false;
                }

            }


            return _isCuttedVersion;
        }
    }










    public static ControllerType currentController
    {
        get
        {
            // Zero is treated as not loaded yet. The saved value is read and cached, or Finger if
            // nothing is saved.
            if (_currentController == (ControllerType)0)
            {
                _currentController = (ControllerType)PlayerPrefs.GetInt("controllerType", (int)ControllerType.Finger);
            }


            return _currentController;

        }

        set
        {
            try
            {

                _currentController = value;
                PlayerPrefs.SetInt("controllerType", (int)value);
                // Written out immediately, not only when the application quits.
                PlayerPrefs.Save();
            }
            catch (System.Exception e)
            {
                print("invalid controller type. Exception: " + e.ToString());
            }

        }
    }






}
