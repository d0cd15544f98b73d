using UnityEngine;

[System.Serializable]
public class show_landingpage : MonoBehaviour {
#if UNITY_ANDROID || UNITY_IOS
[System.NonSerialized]
static public show_landingpage w;

  public int landingpage_ui; // ссылка на показываемый юайный ресурс
  public int ccr; // фаза анимации // 0 - ожидание загрузки // 2 - показ // 3 - уничтожение
  public float cr_tm; // таймер отвлечения привета, на случай, если юайный ресурс неактивен и ему надо помочь умереть

  public static void create() { // когда время пришло - создание объекта со всякими скриптами и так далее
// убедиление в том что платформа подходит
	if(Application.platform == RuntimePlatform.OSXEditor) {
		return;
	} 
	
    var numlp = xpromo.CreateLandingPageUI(); // создание ресурса
    print("show landingpage_ui = " +numlp +" from darkness");
    if (numlp != 0) {
// новая сущность ИУ на уровне - для всяких приветствие-пожелания-прощание-отображение
      var td = new GameObject();
      td.name = "show_landingpage";
      td.transform.parent = control.w.gui_place; // от родительского объекта ставим привязку к родителю
      td.transform.localPosition = new Vector3(0,0,0);
      w = td.AddComponent(typeof(show_landingpage)) as show_landingpage; // добавка скрипта
      w.landingpage_ui = numlp; // установка привета в созданный объект
      w.ccr = 0; // 0 - фаза анимации привета
      w.cr_tm = 0;
    }
  }

  static public bool touch_behaviour() { // проверка готов ли объект к приему касания
    return (w ? true : false);
  }

  static public bool is_exist() { // проверка наличия объекта
    bool isex = false;
    if (w) isex = (w.landingpage_ui != 0);
    return isex;
  }

  static public bool is_shown() { // если объект есть и анимация на месте - состояние 100
    if (w && w.landingpage_ui != 0) return (xpromo.GetUIState(w.landingpage_ui) == xpromo.STATE.Maximized);
    return false;
  }

  
  public void OnGUI() { // реактор внимания и воспроизведения видимости ресурса
	if (landingpage_ui != 0) xpromo.RenderUI(landingpage_ui);
  }


  public void Update() { // регистратор наличия и готовности ресурса к действиям
    cr_tm += Time.deltaTime;
    int ml = control.ml;
    switch (ccr) { // анализ фаз анимации привета
    case 0: // фаза ожидания - состояние загруженности ресурса
      if (xpromo.GetUIState(landingpage_ui) == xpromo.STATE.Maximized) {
        ccr = 2;
        cr_tm = 0;
		print("Show xpromo LandingPage");
      } else { if (cr_tm > 20) ccr = 2; }
      break;
    case 2: // фаза непосредственно готовности ресурса и его вызова для касаний
      if (ml>0) { // анализ касаний после анимации
        Vector2 mp = control.mp_cl;
        if (ml == 1) xpromo.OnPointerPressed(landingpage_ui, (int)(mp.x), (int)(mp.y));
		if (ml == 2) xpromo.OnPointerMoved(landingpage_ui, (int)(mp.x), (int)(mp.y));
		if (ml == 3) xpromo.OnPointerReleased(landingpage_ui, (int)(mp.x), (int)(mp.y));
      }
      if (xpromo.GetUIState(landingpage_ui) == 0) { // проверка завершенности "сказания привет"
        ccr++;
        cr_tm = 0;
		print("stop landing.");
        xpromo.DestroyUI(landingpage_ui);
        landingpage_ui = 0;
	    Screen.orientation = ScreenOrientation.Portrait;
      }
      break;
    case 3: // уничтожение объекта
      if (landingpage_ui != 0) { // если видно - убиение
        xpromo.DestroyUI(landingpage_ui);
        landingpage_ui = 0;
		Screen.orientation = ScreenOrientation.Portrait;
      }
      Destroy(gameObject);
      w = null;
      break;
    }
  }

#endif
}
