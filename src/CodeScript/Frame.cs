/*
 * Pairs a memory offset with an integer operand stack, where Boolean pushes are stored as 1 or 0.
 * Popping or peeking an empty stack writes [ProcessStackEmpty] through Results.ShowOutputDebug and
 * returns 0 instead of failing.
 */
using System;
using System.Text;

namespace CodeScript
{
	class Frame
	{
		public Int32 memoryOffset;

		private SafeStack<Int32> operandStack = new SafeStack<Int32>(-1);

		public Frame(Int32 memoryOffset)
		{
			this.memoryOffset = memoryOffset;
		}

		public void Push(Int32 value)
		{
			operandStack.Push(value);
		}

		public void Push(Boolean value)
		{
			operandStack.Push((value) ? 1 : 0);
		}

		public Int32 Pop()
		{
			if (operandStack.Count == 0)
			{
				Results.ShowOutputDebug("[ProcessStackEmpty]");
				return 0;
			}
			return operandStack.Pop();
		}

		public Int32 Peek()
		{
			if (operandStack.Count == 0)
			{
				Results.ShowOutputDebug("[ProcessStackEmpty]");
				return 0;
			}
			return operandStack.Peek();
		}

		/// <summary>
		/// Builds a string by draining a second SafeStack constructed from operandStack, with each
		/// value preceded by a space.
		/// </summary>
		public string AppendStack()
		{
			StringBuilder stringBuilder = new StringBuilder();
			SafeStack<Int32> safeStack = new SafeStack<Int32>(operandStack);
			while (safeStack.Count > 0)
			{
				stringBuilder.Append(string.Format(" {0}", safeStack.Pop()));
			}
			return stringBuilder.ToString();
		}
	}
}
