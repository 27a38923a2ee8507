/*
 * Acts as a menu with souvenir, treasure and achievement groups behind a button group. InitDisplay
 * hides the three groups and shows the buttons; it runs on Awake, on each enable and on back, so
 * the menu reopens at the buttons. Each tap handler plays the button sound, shows one group and
 * hides the buttons.
 */
using UnityEngine;

public class NoteAchiMenuController : SSController
{
    [SerializeField] private GameObject objSouvenirGroup;
    [SerializeField] private GameObject objOtakaraGroup;
    [SerializeField] private GameObject objAchievementGroup;
    [SerializeField] private GameObject objButtonGroup;

    void Awake()
    {
        InitDisplay();
    }

    public override void OnEnable()
    {
        base.OnEnable();
        InitDisplay();
    }

    private void InitDisplay()
    {
        objSouvenirGroup.SetActive(false);
        objOtakaraGroup.SetActive(false);
        objAchievementGroup.SetActive(false);
        objButtonGroup.SetActive(true);
    }

    //! タップイベント
    void OnSouvenirTap()
    {
        SoundManager.Instance.PlaySE("seBtn");
        objSouvenirGroup.SetActive(true);
        objButtonGroup.SetActive(false);
    }

    //! タップイベント
    void OnTreasureTap()
    {
        SoundManager.Instance.PlaySE("seBtn");
        objOtakaraGroup.SetActive(true);
        objButtonGroup.SetActive(false);
    }

    //! タップイベント
    void OnAchievementTap()
    {
        SoundManager.Instance.PlaySE("seBtn");
        objAchievementGroup.SetActive(true);
        objButtonGroup.SetActive(false);
    }

    void OnBackTap()
    {
        InitDisplay();
    }
}
