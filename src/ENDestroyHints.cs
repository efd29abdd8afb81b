 /// <summary>
 /// Six destroy hint values, numbered zero to five in declared order.
 /// </summary>
 public enum ENDestroyHints
 {
     enGreat,
     enFabulous,
     enAwesome,
     enIncredible,
     enTargetSuccess,//关卡目标完成
     enGameSuccess,  //游戏完成
 }
