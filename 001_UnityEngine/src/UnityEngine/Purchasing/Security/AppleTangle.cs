namespace UnityEngine.Purchasing.Security {
    public class AppleTangle
    {
        /// <summary>
        /// Decoded from Base64 once, by the static initializer. Malformed text would throw during
        /// type initialization, and the whole class would then be unusable.
        /// </summary>
        private static byte[] data = System.Convert.FromBase64String("GVZfGU1RXBlNUVxXGVhJSVVQWlhVXBlwV1oXCB8JHT86bD0yKiR4SbktEulQfq1PMMfNUrQXeZ/OfnRGND8wE79xv840ODg8PDk6uzg4OWVetjGNGc7ylRUZVkmPBjgJtY569gkoPzpsPTMqM3hJSVVcGXBXWhcIiAlh1WM9C7VRirYk51xKxl5nXIVdDBoscixgJIqtzs+lp/Zpg/hhaTFnCbs4KD86bCQZPbs4MQm7OD0JBB9eGbMKU840u/bn0poWwGpTYl1w4U+mCi1cmE6t8BQ7Ojg5OJq7OFtVXBlKTVhXXVhLXRlNXEtUShlY4A9G+L5s4J6ggAt7wuHsSKdHmGs9Pyo7bGoIKgkoPzpsPTMqM3hJSUtYWk1QWlwZSk1YTVxUXFdNShcJkeVHGwzzHOzgNu9S7ZsdGijOmJUTv3G/zjQ4ODw8OQlbCDIJMD86bA+gdRRBjtS1ouXKTqLLT+tOCXb4SVVcGWtWVk0ZengJJy40CQ8JDQvwIEvMZDfsRmaiyxw6g2y2dGQ0yCa8urwioAR+DsuQonm3Fe2IqSvhCg9jCVsIMgkwPzpsPT8qO2xqCCqsp0M1nX6yYu0vDgry/TZ09y1Q6JKaSKt+amz4lhZ4isHC2kn035p1NqQEyhJwESPxx/eMgDfgZyXv8gRQX1BaWE1QVlcZeExNUVZLUE1ACC8JLT86bD06KjR4SUlVXBlrVlZNfEcmdVJpr3iw/U1bMim6eL4Ks7hNUF9QWlhNXBlbQBlYV0AZSVhLTUlVXBl6XEtNUF9QWlhNUFZXGXhMF3mfzn50RjFnCSY/OmwkGj0hCS8VGVpcS01QX1BaWE1cGUlWVVBaQGtcVVBYV1pcGVZXGU1RUEoZWlxLjAOUzTY3OasyiBgvF03sBTTiWy9AGVhKSkxUXEoZWFpaXElNWFdaXE1RVktQTUAILwktPzpsPToqNHhJTk4XWElJVVwXWlZUFlhJSVVcWlgZengJuzgbCTQ/MBO/cb/ONDg4OFddGVpWV11QTVBWV0oZVl8ZTEpctkq4Wf8iYjAWq4vBfXHJWQGnLMwJuz2CCbs6mpk6Ozg7Ozg7CTQ/MB3b0uiOSeY2fNge88hUQdTejC4uPtVEALqyahnqAf2IhqN2M1LGEsUMCwgNCQoPYy40CgwJCwkACwgNCWCePDBFLnlvKCdN6o6yGgJ+muxWGVhXXRlaXEtNUF9QWlhNUFZXGUm7ODk/MBO/cb/OWl08OAm4ywkTPxYJuPo/MRI/ODw8Pjs7CbiPI7iKQwm7OE8JNz86bCQ2ODjGPT06OziOIoSqex0rE/42JI90pWda8XK5LrIgsOfAclXMPpIbCTvRIQfBaTDqJqjiJ35p0jzUZ0C9FNIPm251bNU8OTq7ODY5Cbs4Mzu7ODg53aiQMPlaCk7OAz4Vb9LjNhg344NKIHaMRniRocDo81+lHVIo6ZqC3SIT+iYxEj84PDw+OzgvJ1FNTUlKAxYWTofNSqLX61028kB2DeGbB8BBxlLxPwk2PzpsJCo4OMY9PAk6ODjGCSQfCR0/Omw9MiokeElJVVwZelxLTT86bCQ3PS89LRLpUH6tTzDHzVK0aZOz7OPdxekwPg6JTEwY");
        /// <summary>
        /// The index table passed alongside the data. Its values are read only by the routine that
        /// Data calls, never by this class itself.
        /// </summary>
        private static int[] order = new int[] { 41,3,32,47,21,9,26,20,33,56,27,42,58,32,46,54,47,48,26,19,49,33,26,24,26,42,58,42,39,33,31,44,38,58,40,56,36,38,43,55,41,53,51,49,52,45,53,49,55,59,59,54,53,57,55,56,59,58,59,59,60 };
        private static int key = 57;

        public static byte[] Data() {
            return Obfuscator.DeObfuscate(data, order, key);
        }
    }
}
