/*
 * Evaluates arithmetic and comparison text as a double, where comparisons yield 1 or 0. Tokens are
 * pushed onto a stack, and each parenthesised group is evaluated recursively. The stack is then
 * read back in reverse and folded for the arithmetic operators before comparisons are applied.
 */
using System;
using System.Collections.Generic;
using System.Linq;

public static class EvalUtils
{
	public static double Evaluate( string expr )
	{
		// Lowercasing first lets TRUE or False become 1 or 0; any other letter later throws as an
		// invalid character.
		expr = expr.ToLower();
		expr = expr.Replace( " ", string.Empty );
		expr = expr.Replace( "true", "1" );
		expr = expr.Replace( "false", "0" );

		Stack<string> postfix = new Stack<string>();
		string strNum = string.Empty;
		for ( var i = 0; i < expr.Length; i++ )
		{
			var strChar = expr.Substring( i, 1 );
			// Two-character comparators are checked first so "<=" is not split into "<" and a
			// stray "=", which would throw.
			if ( i < expr.Length-1 )
			{
				var s = expr.Substring( i, 2 );
				if ( s == "<=" || s == ">=" || s == "==" )
				{
					// After ')' the left operand is already pushed, so there is no number to end.
					if ( strNum != string.Empty )
						postfix.Push( strNum );
					strNum = string.Empty;
					postfix.Push( s );
					i++;
					continue;
				}
			}
			char ch = strChar.ToCharArray()[0];
			if ( !Char.IsDigit( ch ) && ch != '.' && strNum != string.Empty )
			{
				postfix.Push( strNum );
				strNum = string.Empty;
			}

			// Characters up to the matching ')' are gathered, counting nested pairs; i ends on
			// that ')' so the outer loop steps past it.
			if ( strChar.Equals( "(" ) )
			{
				string strSubExp = string.Empty;
				i++;

				int subExpressionCount = 0;
				for ( ; i < expr.Length; i++ )
				{
					strChar = expr.Substring( i, 1 );
					if ( strChar.Equals( "(" ) )
						subExpressionCount++;

					if ( strChar.Equals( ")" ) )
					{
						if ( subExpressionCount == 0 )
							break;
						else
							subExpressionCount--;
					}

					strSubExp += strChar;
				}

				postfix.Push( Evaluate( strSubExp ).ToString() );
			}
			else if ( strChar.Equals( "+" ) || strChar.Equals( "-" ) || strChar.Equals( "*" ) || strChar.Equals( "/" ) || strChar.Equals( "<" ) || strChar.Equals( ">" ) )
			{
				postfix.Push( strChar );
			}
			else if ( Char.IsDigit( ch ) || ch == '.' )
			{
				strNum += strChar;
				if ( strNum.Split( '.' ).Length > 2 )
					throw new Exception( "Invalid decimal." );

				// A number ending the text has no later character to flush it, so it is pushed
				// here.
				if ( i == expr.Length - 1 )
				{
					postfix.Push( strNum );
				}
			}
			else
				throw new Exception( "Invalid character." );
		}

		double result = 0;
		// Enumerating a stack starts at its top, so tempLst is reversed: "5-2" becomes [2, -, 5].
		// That is why tempLst[i + 1] is the left operand and scanning down walks the text left to
		// right.
		List<string> tempLst = postfix.ToList();
		for ( var i = tempLst.Count - 2; i >= 0; i-- )
		{
			// Passes run in the order /, *, -, +, each folding an operator and its operands into
			// one value; '-' before '+' keeps "5-2+1" at (5-2)+1. For "2*3+1<=9", 2*3 gives 6,
			// 6+1 gives 7, then 7<=9 gives 1.
			if ( tempLst[i] == "/" )
			{
				tempLst[i] = ( Convert.ToDouble( tempLst[i + 1] ) / Convert.ToDouble( tempLst[i - 1] ) ).ToString();

				tempLst.RemoveAt( i + 1 );
				tempLst.RemoveAt( i - 1 );
				// The folded value now sits at i - 1; after the loop's decrement the next check is
				// at i - 2, where it serves as the left operand.
				i = i - 1;
			}
		}

		for ( var i = tempLst.Count - 2; i >= 0; i-- )
		{
			if ( tempLst[i] == "*" )
			{
				tempLst[i] = ( Convert.ToDouble( tempLst[i + 1] ) * Convert.ToDouble( tempLst[i - 1] ) ).ToString();

				tempLst.RemoveAt( i + 1 );
				tempLst.RemoveAt( i - 1 );
				i = i - 1;
			}
		}

		for ( var i = tempLst.Count - 2; i >= 0; i-- )
		{
			if ( tempLst[i] == "-" )
			{
				tempLst[i] = ( Convert.ToDouble( tempLst[i + 1] ) - Convert.ToDouble( tempLst[i - 1] ) ).ToString();

				tempLst.RemoveAt( i + 1 );
				tempLst.RemoveAt( i - 1 );
				i = i - 1;
			}
		}

		for ( var i = tempLst.Count - 2; i >= 0; i-- )
		{
			if ( tempLst[i] == "+" )
			{
				tempLst[i] = ( Convert.ToDouble( tempLst[i + 1] ) + Convert.ToDouble( tempLst[i - 1] ) ).ToString();

				tempLst.RemoveAt( i + 1 );
				tempLst.RemoveAt( i - 1 );
				i = i - 1;
			}
		}

		postfix.Clear();
		// Pushing from the list's end restores text order with the rightmost token on top.
		for ( var i = tempLst.Count - 1; i >= 0; i-- )
		{
			postfix.Push( tempLst[i] );
		}

		// Right operands pop first, so chains fold from the right: "1<2<3" gives 2<3 = 1, then 1<1
		// = 0.
		while ( postfix.Count >= 3 )
		{
			double operand2 = Convert.ToDouble( postfix.Pop() );
			var strOperator = postfix.Pop();
			double operand1 = Convert.ToDouble( postfix.Pop() );

			switch ( strOperator )
			{
				case "<":
					result = operand1 >= operand2 ? 0 : 1;
					break;
				case ">":
					result = operand1 <= operand2 ? 0 : 1;
					break;
				case "<=":
					result = operand1 > operand2 ? 0 : 1;
					break;
				case ">=":
					result = operand1 < operand2 ? 0 : 1;
					break;
				case "==":
					result = operand1 != operand2 ? 0 : 1;
					break;
				default:
					break;
			}

			postfix.Push( result.ToString() );
		}

		return Convert.ToDouble( postfix.Pop() );
	}
}
