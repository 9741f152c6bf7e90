/*
 * Shows one equipped-skill slot: its name, level, description, icon and background bar. The slot
 * is filled from a SkillConfig or reset to placeholder sprites and translated texts. SetSkill
 * stores the config, asks the scroll view to reselect and saves player data, so every call
 * persists. RefreshInfo only redraws.
 */
using UnityEngine;
using UnityEngine.UI;

public class SkillBarFrame : MonoBehaviour
{
	public UIScrollView uiScrollView;

	private static Sprite emptySkillBar;
	private static Sprite emptyNameBar;
	public UISelectSkillButtonEvent myGod;

	public SkillConfig skillConfig {
		get;
		private set;
	}

	private void Awake()
	{
		// The placeholders load on the first Awake and are then reused by every frame through the
		// static fields.
		if (SkillBarFrame.emptySkillBar == null) {
			SkillBarFrame.emptySkillBar = Resources.Load<Sprite> ("Skill/little/pic_skill_0");
		}
		if (SkillBarFrame.emptyNameBar == null) {
			SkillBarFrame.emptyNameBar = Resources.Load<Sprite> ("Skill/bg_frame/bg_skill_0");
		}
	}

	public bool IsEmtpy()
	{
		return skillConfig == null;
	}

	//sc为null则移除当前技能
	public void SetSkill(SkillConfig sc, bool force = false)
	{
		bool isEmtpy = true;
		if (sc == null) {
			TransformHelper.FindChild (transform, "SkillName").GetComponent<Text> ().text = TSingleton <Global>.Singleton.m_LangManager.GetTranslation ("equipment_12");
			TransformHelper.FindChild (transform, "SkillLevel").GetComponent<Text> ().text = string.Empty;
			TransformHelper.FindChild (transform, "Describe").GetComponent<Text> ().text = TSingleton <Global>.Singleton.m_LangManager.GetTranslation ("equipment_13");
			TransformHelper.FindChild (transform, "SkillBarIcon").GetComponent<Image> ().sprite = SkillBarFrame.emptySkillBar;
			TransformHelper.FindChild (transform, "bar").GetComponent<Image> ().sprite = SkillBarFrame.emptyNameBar;
		} else {
			this.RefreshInfo (sc);
		}

		// The config is stored in both branches, so IsEmtpy reports true after a null call.
		this.skillConfig = sc;
		uiScrollView.SelectSkillFrame();
		TSingleton<Global>.Singleton.m_SaveManager.SaveData ();
	}

	public void RefreshInfo(SkillConfig sc)
	{
		// The level comes from save data by skill id and must be at least 1, because it is used as
		// level − 1 below.
		int level = TSingleton<Global>.Singleton.m_SaveManager.playerData.skillLevel[sc.id];
		TransformHelper.FindChild (transform, "SkillName").GetComponent<Text> ().text = TSingleton <Global>.Singleton.m_LangManager.GetTranslation (sc.name);
		TransformHelper.FindChild (transform, "SkillLevel").GetComponent<Text> ().text = "LV." + level;
		// For level 2, levelDesc[1] is wrapped in a green color tag and substituted into the
		// translated description's format placeholder.
		TransformHelper.FindChild (transform, "Describe").GetComponent<Text> ().text = string.Format (TSingleton<Global>.Singleton.m_LangManager.GetTranslation (sc.desc), "<color=#07BE74>" + TSingleton<Global> .Singleton.m_ConfigManager.skillConfigs[sc.id].levelDesc[level - 1] + "</color>");
		// The icon path is built from the id, so id 3 loads "Skill/little/pic_skill_3".
		TransformHelper.FindChild (transform, "SkillBarIcon").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Skill/little/pic_skill_"+sc.id);
		TransformHelper.FindChild (transform, "bar").GetComponent<Image> ().sprite = Resources.Load<Sprite> ("Skill/bg_frame/bg_skill_"+sc.id);

	}
}
