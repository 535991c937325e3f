/*
 * A scene-persistent component whose public methods each open one home-screen popup through a
 * singleton, but only when the user is logged in; otherwise they all fall back to ShowLogin. Each
 * popup call is skipped silently if its singleton is not present, and ShowLogin itself acts only
 * when exactly one scene is loaded and the home view exists.
 */
using BrareVo.Home;
using BrareVo.Home.ChargingBox;
using UnityEngine;
using UnityEngine.SceneManagement;

public class UnityWebGLCall : MonoBehaviour {
    private void Awake() {
        // Keeps this object through scene loads, so these methods stay callable after the active
        // scene changes.
        DontDestroyOnLoad(gameObject);
    }

    public void OpenEvent() {
        if (AppConfig.ClientConfig.UserInfo.IS_LOGGED_IN) {
            if (BrareVo.Home.EventBox.EventViewScript.Instance != null)
                BrareVo.Home.EventBox.EventViewScript.Instance.ShowPopup();
        }
        else {
            ShowLogin();
        }
    }

    public void OpenAnnouncement() {
        if (AppConfig.ClientConfig.UserInfo.IS_LOGGED_IN) {
            if (ChargingBoxInitializer.Instance)
                ChargingBoxInitializer.Instance.ShowPopup(true);
        }
        else {
            ShowLogin();
        }
    }

    public void OpenChatAdmin() {
        if (AppConfig.ClientConfig.UserInfo.IS_LOGGED_IN) {
            if (BrareVo.Home.ChatBox.ChatInitializer.Instance)
                BrareVo.Home.ChatBox.ChatInitializer.Instance.ShowPopup();
        }
        else {
            ShowLogin();
        }
    }

    public void OpenAgency() {
        if (AppConfig.ClientConfig.UserInfo.IS_LOGGED_IN) {
            if (ChargingBoxInitializer.Instance)
                ChargingBoxInitializer.Instance.ShowPopupAndOpenAgency();
        }
        else {
            ShowLogin();
        }
    }

    public void OpenExchange() {
        if (AppConfig.ClientConfig.UserInfo.IS_LOGGED_IN) {
            if (ChargingBoxInitializer.Instance)
                ChargingBoxInitializer.Instance.ShowPopupAndOpenExchange();
        }
        else {
            ShowLogin();
        }
    }

    private void ShowLogin() {
        // If other scenes are also loaded, no login prompt is shown and the call does nothing.
        if (SceneManager.sceneCount.Equals(1)) {
            if (BrareVo.Home.View.HomeScript.Instance)
                BrareVo.Home.View.HomeScript.Instance.BtnOpenLoginClicked();
        }
    }
}
