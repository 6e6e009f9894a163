#!/usr/bin/env bash
# Builds the solution once, then runs every test from the project's root; ends with "N passed, M failed".
cd "$(dirname "$0")/.." || exit 2
dotnet build CompilersAndLanguages.slnx --nologo -v quiet || { echo "BUILD FAILED"; echo "0 passed, 1 failed"; exit 1; }

passed=0 failed=0
verdict() {
  if [ "$1" = 0 ]; then passed=$((passed + 1)); echo "PASS: $2"; else failed=$((failed + 1)); echo "FAIL: $2"; fi
}

# A SunTestEnvLib suite passes when it exits 0 and prints OVERALL RESULT: PASSED.
suite() {
  out=$(dotnet run --no-build --project "$1" </dev/null)
  rc=$?
  echo "$out"
  [ "$rc" = 0 ] && grep -qx 'OVERALL RESULT: PASSED' <<<"$out"
  verdict $? "$1"
}

# A program that prints rather than tests passes when its output is the expected one under tests/expected/.
output() {
  out=$(dotnet run --no-build --project "$1" </dev/null)
  rc=$?
  [ "$rc" = 0 ] && diff <(echo "$out") "tests/expected/$2"
  verdict $? "$1 output"
}

suite src/01_SourceTestSimple
suite src/02_StringDelimiterTest
suite src/04_IniFileTokenizer
suite tests/LibraryTest
output src/03_TokenizerTestBasic 03_TokenizerTestBasic.txt
output src/05_InputFromString 05_InputFromString.txt

echo "$passed passed, $failed failed"
[ "$failed" = 0 ]
