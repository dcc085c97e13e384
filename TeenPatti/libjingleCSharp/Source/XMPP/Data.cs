/*
 * Holds node, domain and resource name strings with a reference count that starts at 1; AddRef
 * raises the count and the private Release lowers it.
 */
using System;

namespace libjingleCSharp.Source.XMPP
{
    public class Data {
        public Data(String node, String domain, String resource) {
            this.node_name_ = node;
            this.domain_name_ = domain;
            this.resource_name_ = resource;
            this.refcount_ = 1;
        }
        public void AddRef() {
            this.refcount_ += 1;
        } 
        private void Release () { 
            this.refcount_ -= 1;
        }

        public String node_name_;
        public String domain_name_;
        public String resource_name_;
        public int refcount_;
    };
}
