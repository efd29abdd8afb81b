 /// <summary>
 /// Step state ids in declared order; none is the zero default.
 /// </summary>
 public enum FSStateType
 {
     none,
     FSDestroyBlockers,
     FSFalling,
     FSCheckEnd,
     FSGameEnd,
     FSFinish,
 }
