/*
 * Marker attribute with no members, applied to section classes such as RandomLengthSection.
 */
using System;

namespace _WildCity.Procedual {

  public class CodeOnlyAttribute : Attribute {
  }
}
