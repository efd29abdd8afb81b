 /// <summary>
 /// Sound ids numbered from zero, with enDestroy first and four more in order.
 /// </summary>
 public enum ENSound
 {
     enDestroy=0,
     enGood,
     enAwesome,
     enCool,
     enAmazing,

 }
