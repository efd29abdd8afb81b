 /// <summary>
 /// Two blocker animation values, enReset and enTips, numbered from zero.
 /// </summary>
 public enum ENBlockerAnima
 {
     enReset,
     enTips,
 }
