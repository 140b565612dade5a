/*
 * Collects test types into one result set each and hands them out through Next in attach order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace n.Test 
{
    public class nTestSuite
    {
		private IList<nTestResultSet> _results = new List<nTestResultSet>();
		private int offset = 0;

        public Type type
        {
            // Write-only; assigning a type attaches it.
            set 
			{				
				Attach(value);				
			}
        }
		
		public void Attach(System.Type t)
		{
			// Types not deriving from nTestBase throw, and a type already attached is ignored.
			if (typeof(nTestBase).IsAssignableFrom(t))
			{
				var resultset = _results.Where(rs => rs.Target == t);					
				if (!resultset.Any())
				{
					nTestResultSet trs = new nTestResultSet(t);
					_results.Add(trs);
				}
			} else {
				throw new Exception(string.Format("Invalid binding: {0} does not extend nTestBase", t.Name));
			}			
		}

        public nTestResultSet Next()
        {
			nTestResultSet result = null;
			// offset never resets, so Next returns each set once and then null.
			if (_results.Count() > offset)
			{
				result = _results.ElementAt(offset);				
				offset++;
			}
			return result;
        }

        public IEnumerable<nTestResultSet> Results
        {
            get { return _results; }
        }
    }
}
