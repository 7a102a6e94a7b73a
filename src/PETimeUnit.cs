public enum PETimeUnit
{
  /// <summary>
  /// 毫秒
  /// </summary>
  Millisecond,
  /// <summary>
  /// 秒
  /// </summary>
  Second,
  /// <summary>
  /// 分
  /// </summary>
  Minute,
  /// <summary>
  /// 小时
  /// </summary>
  Hour,
  /// <summary>
  /// 天
  /// </summary>
  Day

}
