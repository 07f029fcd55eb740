#!/bin/bash
# Serves copies of the site as the test apps client, admin and noacl on port 8090, then runs the tests
cd "$(dirname "$0")/.."
SITES=$(mktemp -d)
for APP in client admin noacl; do
    cp -r src/WealthERP "$SITES/$APP"
    rm -f "$SITES/$APP/App_Data/WealthERP.db" "$SITES/$APP/App_Data/ErrorLog.txt"
done
for APP in admin:A001 noacl:A002; do
    sed -i -e 's/"IsAdminUser" value="false"/"IsAdminUser" value="true"/' -e "s/C1001/${APP#*:}/" \
        -e 's/Panel2/Panel1/' "$SITES/${APP%:*}/web.config"
done
./run.sh 8090 "/client:$SITES/client/,/admin:$SITES/admin/,/noacl:$SITES/noacl/" &
SERVER=$!
for i in $(seq 60); do curl -sf -o /dev/null 127.0.0.1:8090/client/MF/frmOrderEntry.aspx && break; sleep 2; done
WEALTHERP_SITES=$SITES dotnet test tests/WealthERP.Tests
RESULT=$?
kill $SERVER; wait $SERVER
rm -rf "$SITES"
exit $RESULT
