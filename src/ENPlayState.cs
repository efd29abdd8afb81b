 /// <summary>
 /// Play state values numbered from zero, with none as the default.
 /// </summary>
 public enum ENPlayState
 {
     none,
     enPerpare,
     enFlayAnim,
     enPlay,
     enEnd,
 }
